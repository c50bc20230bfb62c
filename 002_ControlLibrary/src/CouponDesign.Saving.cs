/*
 * Resizes and re-borders the selected design controls and saves the coupon design, either into the
 * in-memory design object ob1 or to the database through AttendanceParamData. Selected controls
 * are kept in selectedlable (labels or grids) and selectedpic (picture boxes). Controls to be
 * saved are kept in Pic_al and Text_al as CouponObjectData entries, each pairing a control (Obj)
 * with its data row (CouD). SaveAsDesign is the entry point: with no design GUID it runs SaveAs,
 * which gets one from a NewDesign dialog, re-parents every row and then calls SaveDes. The savedes
 * flag decides whether SaveDes fills ob1 and closes the form or writes the rows to the database.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using DataAccess;

namespace ControlLibrary
{
    /// <summary>
    /// Summary description for CouponDesign.
    /// </summary>
    public partial class CouponDesign : BaseForm
    {
        /// <summary>
        /// Applies the height typed in H to every selected control when Enter is pressed, then
        /// redraws each selection outline.
        /// </summary>
        private void H_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    // Empty text skips resizing, but the outline redraw loops below still run.
                    if (H.Text != "")
                    {
                        // Each entry is first treated as a Label. If that cast throws, the catch
                        // retries it as a DataGridView. A non-numeric value throws inside the try,
                        // so the catch casts the Label to DataGridView, which throws again and
                        // reaches the outer message.
                        for (int i = 0; i < selectedlable.Count; i++)
                        {
                            try
                            {
                                // Erases the old outline by drawing it in the panel's back colour
                                // one pixel outside the control. Example: a label at (10,20) sized
                                // 50x15 gives a rectangle at (9,19) of 51x16. A black outline is
                                // then drawn at the new size.
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                                // The result is discarded. The call only throws on non-numeric
                                // text before Height is changed.
                                Convert.ToInt32(H.Text);
                                ((Label)selectedlable[i]).Height = Convert.ToInt32(H.Text);
                                ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            }
                            catch
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                                Convert.ToInt32(H.Text);
                                ((DataGridView)selectedlable[i]).Height = Convert.ToInt32(H.Text);
                                ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            }
                        }

                        for (int i = 0; i < selectedpic.Count; i++)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                            Convert.ToInt32(H.Text);
                            // A negative height throws this plain exception so the outer catch
                            // reports it. Pictures already processed keep their new height,
                            // because the loop simply stops.
                            Exception ss = new Exception();
                            if (Convert.ToInt32(H.Text) < 0)
                                throw ss;

                            ((PictureBox)selectedpic[i]).Height = Convert.ToInt32(H.Text);
                            ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        }
                    }
                }
                catch
                {
                    // Shown for any failure in the block above. Controls resized before the
                    // failure are not rolled back.
                    MessageBox.Show("Value is wrong");
                }

                // Runs whether or not the resize succeeded, redrawing every selected control's
                // outline at its current size so none is left erased.
                for (int i = 0; i < selectedlable.Count; i++)
                {
                    try
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                    }
                    catch
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                    }
                }

                for (int i = 0; i < selectedpic.Count; i++)
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                }
            }
        }

        /// <summary>
        /// Copies the BorderWidth value both into each selected control's data row and into the
        /// control's Tag. SaveDes later reads the Tag back as the border width.
        /// </summary>
        private void BorderWidth_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < selectedlable.Count; i++)
                {
                    // GetDataFromObject returns the row for the control, which is kept in the
                    // CouponD field and changed in place.
                    CouponD = GetDataFromObject(selectedlable[i]);
                    CouponD.BorderWidth = (int)BorderWidth.Value;
                }
                for (int i = 0; i < selectedpic.Count; i++)
                {
                    CouponD = GetDataFromObject(selectedpic[i]);
                    CouponD.BorderWidth = (int)BorderWidth.Value;
                }

                // Tag must hold a boxed int, because SaveDes casts it with (int).
                for (int i = 0; i < selectedlable.Count; i++)
                {
                    try
                    {
                        ((Label)selectedlable[i]).Tag = (int)BorderWidth.Value;
                    }
                    catch
                    {
                        ((DataGridView)selectedlable[i]).Tag = (int)BorderWidth.Value;
                    }
                }

                for (int i = 0; i < selectedpic.Count; i++)
                {
                    ((PictureBox)selectedpic[i]).Tag = (int)BorderWidth.Value;
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// Saves the design. In the first branch it rebuilds ob1 and closes the form. In the second
        /// it deletes the stored details and reinserts them.
        /// </summary>
        private void SaveDes()
        {

            if (savedes == false)
            {
                // Page size is the text value times g_PixleInmilimitr, rounded to int. Example: if
                // that factor were 4, then 50.2 gives 200.8, which rounds to 201. Non-numeric text
                // throws out of SaveDes.
                ob1.Pagehieght = Convert.ToInt32(Convert.ToDouble(DesHeightBox.Text) * g_PixleInmilimitr);
                ob1.Pagewidth = Convert.ToInt32(Convert.ToDouble(DesWidthBox.Text) * g_PixleInmilimitr);
                // Clearing first stops repeated saves from adding nodes twice. Pictures are added
                // before texts, so they come first in Obdesign.
                ob1.Obdesign.Clear();
                // Picture rows are added as they stand. Their positions are not refreshed here,
                // unlike in the database branch.
                foreach (CouponObjectData x1 in Pic_al)
                {
                    ob1.Obdesign.AddNode(x1);
                }

                foreach (CouponObjectData x in Text_al)
                {
                    try
                    {
                        x.CouD.X = ((Label)x.Obj).Location.X;
                        x.CouD.Y = ((Label)x.Obj).Location.Y;
                        x.CouD.H = ((Label)x.Obj).Height;
                        x.CouD.W = ((Label)x.Obj).Width;
                        x.CouD.FontName = ((Label)x.Obj).Font.Name;
                        x.CouD.FontSiza = ((Label)x.Obj).Font.Size;
                        x.CouD.BackColor = ((Label)x.Obj).BackColor.ToArgb();
                        // Only type 1 rows take the label's text. Other types keep their StrValue.
                        if (x.CouD.Type == 1)
                        {
                            x.CouD.StrValue = ((Label)x.Obj).Text;
                        }
                        // FixedSingle sets all four sides to 1. Other styles leave the existing
                        // side values unchanged rather than zeroing them.
                        if (((Label)x.Obj).BorderStyle == BorderStyle.FixedSingle)
                        {
                            x.CouD.BorderBottom = 1;
                            x.CouD.BorderLeft = 1;
                            x.CouD.BorderRight = 1;
                            x.CouD.BorderTop = 1;
                        }
                        // Tag holds the width set by BorderWidth_ValueChanged and is unboxed with
                        // (int), so it must be an int here.
                        if (((Label)x.Obj).Tag != null && ((Label)x.Obj).Tag != "")
                        {
                            x.CouD.BorderWidth = (int)((Label)x.Obj).Tag;
                        }
                    }
                    catch
                    {
                        // Reached when the Obj is not a Label. It is then treated as a
                        // DataGridView.
                        x.CouD.X = ((DataGridView)x.Obj).Location.X;
                        x.CouD.Y = ((DataGridView)x.Obj).Location.Y;
                        x.CouD.H = ((DataGridView)x.Obj).Height;
                        x.CouD.W = ((DataGridView)x.Obj).Width;
                        x.CouD.FontName = ((DataGridView)x.Obj).Font.Name;
                        x.CouD.FontSiza = ((DataGridView)x.Obj).Font.Size;
                        x.CouD.BackColor = ((DataGridView)x.Obj).BackColor.ToArgb();


                        if (((DataGridView)x.Obj).BorderStyle == BorderStyle.FixedSingle)
                        {
                            x.CouD.BorderBottom = 1;
                            x.CouD.BorderLeft = 1;
                            x.CouD.BorderRight = 1;
                            x.CouD.BorderTop = 1;
                        }
                        if (((DataGridView)x.Obj).Tag != null && ((DataGridView)x.Obj).Tag != "")
                        {
                            x.CouD.BorderWidth = (int)((DataGridView)x.Obj).Tag;
                        }

                    }
                    ob1.Obdesign.AddNode(x);
                    // op marks that ob1 holds a design. The cancel path in SaveAsDesign resets it
                    // to false.
                    op = true;
                }
                this.Close();
            }
            else
            {
                // Removes the stored details for this design before the rows are written again
                // below.
                AttendanceParamData.DelCouponDetails(designguid);
                // In this branch the page size comes from the panel's pixel size, not from the
                // text boxes.
                if (reportGuid != Guid.Empty)
                    AttendanceParamData.updatDesigndetail(DesAreaPanel.Width, DesAreaPanel.Height, reportGuid);
                // Clears the unsaved-changes flag before the writes, so it stays cleared even if a
                // later write throws.
                doyouwanttosave = false;

                // Rows removed from the layout during editing are deleted from storage.
                foreach (CouponDataRow cd in Delete_AL)
                {
                    AttendanceParamData.Deletedesigndetail(cd);
                }
                foreach (CouponObjectData x in Pic_al)
                {
                    // Picture rows get only position and size refreshed.
                    x.CouD.X = ((PictureBox)(x.Obj)).Location.X;
                    x.CouD.Y = ((PictureBox)(x.Obj)).Location.Y;
                    x.CouD.H = ((PictureBox)(x.Obj)).Height;
                    x.CouD.W = ((PictureBox)(x.Obj)).Width;
                    // Delete followed by insert acts as an upsert for each row.
                    AttendanceParamData.Deletedesigndetail(x.CouD);
                    AttendanceParamData.Insertnewdesigndetail(x.CouD);

                }

                foreach (CouponObjectData x in Text_al)
                {
                    try
                    {
                        x.CouD.X = ((Label)(x.Obj)).Location.X;
                        x.CouD.Y = ((Label)(x.Obj)).Location.Y;
                        x.CouD.H = ((Label)(x.Obj)).Height;
                        x.CouD.W = ((Label)(x.Obj)).Width;
                        x.CouD.FontName = ((Label)(x.Obj)).Font.Name;
                        x.CouD.FontSiza = ((Label)(x.Obj)).Font.Size;
                        x.CouD.BackColor = ((Label)(x.Obj)).BackColor.ToArgb();
                        if (x.CouD.Type == 1)
                        {
                            x.CouD.StrValue = ((Label)(x.Obj)).Text;
                        }
                        if (((Label)(x.Obj)).BorderStyle == BorderStyle.FixedSingle)
                        {
                            x.CouD.BorderBottom = 1;
                            x.CouD.BorderLeft = 1;
                            x.CouD.BorderRight = 1;
                            x.CouD.BorderTop = 1;
                        }
                        if (((Label)(x.Obj)).Tag != null && ((Label)(x.Obj)).Tag != "")
                        {
                            x.CouD.BorderWidth = (int)((Label)(x.Obj)).Tag;
                        }
                    }
                    catch
                    {
                        x.CouD.X = ((DataGridView)(x.Obj)).Location.X;
                        x.CouD.Y = ((DataGridView)(x.Obj)).Location.Y;
                        x.CouD.H = ((DataGridView)(x.Obj)).Height;
                        x.CouD.W = ((DataGridView)(x.Obj)).Width;
                        x.CouD.FontName = ((DataGridView)(x.Obj)).Font.Name;
                        x.CouD.FontSiza = ((DataGridView)(x.Obj)).Font.Size;
                        x.CouD.BackColor = ((DataGridView)(x.Obj)).BackColor.ToArgb();


                        // Unlike the ob1 branch, grids here do not get their border sides set from
                        // BorderStyle. Existing side values are kept.
                        if (((DataGridView)(x.Obj)).Tag != null && ((DataGridView)(x.Obj)).Tag != "")
                        {
                            x.CouD.BorderWidth = (int)((DataGridView)(x.Obj)).Tag;
                        }

                    }

                    AttendanceParamData.Deletedesigndetail(x.CouD);
                    AttendanceParamData.Insertnewdesigndetail(x.CouD);
                    // Type 6 rows own child column rows. The old children are deleted and each
                    // child is reinserted with this row as its parent.
                    if (x.CouD.Type == 6)
                    {
                        AttendanceParamData.Deletedesigncoldetail(x.CouD);
                        if (x.CouD.Children != null)
                        {
                            int i = 0;
                            foreach (CouponDataRow cd in x.CouD.Children)
                            {
                                cd.Parent_GUID = x.CouD.GUID;
                                // Every save gives each child a fresh GUID and a Number equal to
                                // its position (0, 1, 2, ...), so child identities change on each
                                // save.
                                cd.GUID = Guid.NewGuid();
                                cd.Number = i;
                                AttendanceParamData.InsertnewColDesigndetail(cd);
                                i++;
                            }
                        }
                    }


                }

            }

        }







        /// <summary>
        /// Handles the save button. A Tag of "Save" saves the design, and any other Tag discards
        /// it.
        /// </summary>
        private void SaveAsDesign(object sender, EventArgs e)
        {
            if (((string)save.Tag) == "Save")
            {
                // A design without a GUID has never been stored, so a name and GUID are obtained
                // first through SaveAs.
                if (designguid == Guid.Empty)
                {
                    SaveAs();
                }
                else
                    SaveDes();
            }
            else
            {
                // Discards the in-memory design: op becomes false and ob1 is released.
                this.Close();
                op = false;
                ob1 = null;

            }
        }






        /// <summary>
        /// Asks for a new design through NewDesign, then moves every row under the returned GUID
        /// and saves.
        /// </summary>
        private void SaveAs()
        {

            AttendanceParamData.CouponNode cd = new AttendanceParamData.CouponNode();
            cd.id = m_DesigneType;

            NewDesign nd = new NewDesign(cd);
            // Reset after the dialog is built and before it is shown, so only a GUID set by the
            // dialog counts as a confirmed save.
            cd.guidNode = Guid.Empty;
            nd.ShowDialog();

            // A cancelled dialog leaves the GUID empty, and nothing is saved.
            if (cd.guidNode != Guid.Empty)
            {

                foreach (CouponObjectData x in Pic_al)
                {
                    x.CouD.Parent_GUID = cd.guidNode;
                }

                foreach (CouponObjectData x in Text_al)
                {
                    x.CouD.Parent_GUID = cd.guidNode;
                }

                // Deleted rows are re-parented too, so the delete pass in SaveDes targets the new
                // design.
                foreach (CouponDataRow cw in Delete_AL)
                {
                    cw.Parent_GUID = cd.guidNode;
                }


                if (cd.guidNode != Guid.Empty)
                    AttendanceParamData.updatDesigndetail(DesAreaPanel.Width, DesAreaPanel.Height, cd.guidNode);
                // Setting reportGuid makes SaveDes's database branch store the panel size for this
                // design.
                reportGuid = cd.guidNode;
                designguid = cd.guidNode;
                SaveDes();
            }
        }

        /// <summary>
        /// Accepts any dragged data as a move, without checking its format.
        /// </summary>
        private void allDragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }
    }
}
