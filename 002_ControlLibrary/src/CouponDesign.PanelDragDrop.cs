/*
 * Turns a drop onto the coupon design surface into new controls and matching design records.
 * panel4_DragDrop checks the drug3, drug and drug1 flags, which point at listBox3, listView3 and
 * listView2. For each selected entry in those lists it places a Label, PictureBox or DataGridView
 * on DesAreaPanel. Each control is paired with a CouponObjectData whose CouponDataRow holds the
 * new GUID, the parent design GUID, position, size, font, borders, field binding and type code.
 * The method shares Text_al, Pic_al, selectedlable, selectedpic, designguid, doyouwanttosave and
 * mouseselect with the rest of CouponDesign. Each block erases the old selection outlines,
 * outlines the new labels, then sets the fifteen alignment and spacing buttons from the selection
 * that remains.
 */
using System;
using System.Collections;
using System.Drawing;
using DataAccess;
using System.IO;
using System.Windows.Forms;
namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        /// <summary>
        /// Handles a drop onto the design panel. Three independent blocks follow, chosen by flags:
        /// drug3 for listBox3 items (system values, free text, barcodes, images), drug for data
        /// fields from listView3, and drug1 for tables from listView2. They are plain ifs, so every
        /// block whose flag is set runs. Only drug is reset to false in this method.
        /// </summary>
        private void panel4_DragDrop(object sender, DragEventArgs e)
        {
            {
                // The drop point comes from e, but what gets placed comes from
                // listBox3.SelectedItems at the moment of the drop. With nothing selected, the
                // block still erases the old outlines, empties selectedlable and turns the fifteen
                // buttons off, and mouseselect keeps its previous value.
                if (drug3)
                {
                    // At this point selectedlable still holds the selection from before the drop.
                    // Labels are erased in the try branch and DataGridView tables in the catch,
                    // since these are the two control types this handler puts in the list.
                    for (int h = 0; h < selectedlable.Count; h++)
                    {
                        // The Label cast itself picks the branch. When the entry is not a Label,
                        // the cast throws and the catch repeats the erase with a DataGridView
                        // cast.
                        try
                        {
                            // Erases the previous selection outline by redrawing it in the panel's
                            // back color. The rectangle sits one pixel outside the control: a
                            // label at X 10 with width 100 covers pixels 10 to 109, and the
                            // rectangle runs from 9 to 9 + 101 = 110. The black outlines drawn
                            // below use the same offsets, so this erase covers them exactly.
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.Label)selectedlable[h]).Location.X - 1, ((System.Windows.Forms.Label)selectedlable[h]).Location.Y - 1, ((System.Windows.Forms.Label)selectedlable[h]).Width + 1, ((System.Windows.Forms.Label)selectedlable[h]).Height + 1);
                        }
                        catch
                        {
                            // Tables placed by the drug1 block reach this line. In both branches a
                            // new Pen is built from the panel's BackColor for each erased entry.
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)selectedlable[h]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[h]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[h]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[h]).Height + 1);
                        }
                    }
                    // The old outlines are erased above before the list is emptied. Clearing first
                    // would lose track of them and leave them drawn.
                    selectedlable.Clear();
                    // Vertical offset for stacking the items of one drop. Each label pair moves
                    // the next one down by the label height plus 5. With the default Label height
                    // of 23, the second pair lands 28 pixels below the first.
                    int val = 0;
                    // Items are handled in the order listBox3.SelectedItems returns them. The
                    // chain first tests m_FieldName against CurrentUserCode, CurrentUser,
                    // PagesCount, PageNumber, PrintingTime, PrintingDate and Text. It then tests
                    // the item's ToString against EAN Barcode, and then m_FieldName against
                    // Barcode. Any item left over is opened as an image file. Each m_FieldName
                    // test casts the item to FieldItem, so a selected item of another type throws
                    // at the first test.
                    for (int l = 0; l < listBox3.SelectedItems.Count; l++)
                    {
                        #region Label

                        // This branch and the five after it each add two labels. The first is a
                        // value label recorded with FieldName set to the system field. The second
                        // is a caption label, placed to its right, that shows the list item's text
                        // and has an empty FieldName. Only the FieldName string differs between
                        // the six branches, so a change to one belongs in all of them.
                        if (((FieldItem)listBox3.SelectedItems[l]).m_FieldName == "CurrentUserCode")
                        {
                            // Every branch that places something makes groupBox4 visible. The
                            // image branch does this only after the file dialog returns OK.
                            groupBox4.Visible = true;
                            k = 0;
                            // doyouwanttosave is set before any control for this item is created,
                            // so it is already set if a later step throws.
                            doyouwanttosave = true;
                            // This branch gives the value label no Text, so it shows empty on the
                            // panel, and the StrValue copied from it below is also the empty
                            // string. Only the caption carries visible wording.
                            Label ts = new Label();
                            // AllowDrop lets the placed label raise its own DragDrop and DragEnter
                            // events. These are wired to Text_DragDrop and text_DragOver below, so
                            // a later drop can land on the label as well as on the panel.
                            ts.AllowDrop = true;
                            // The single border on the control matches the record's four border
                            // sides and BorderWidth, all set to 1 below.
                            ts.BorderStyle = BorderStyle.FixedSingle;
                            DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                            panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                            panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                            Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                            DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                            panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                            panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                            Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                            // Converts the drop point from screen coordinates into DesAreaPanel
                            // coordinates. It subtracts the form's Location and the offsets of the
                            // nested containers, then the fixed 8 and 30; panel6 enters only the X
                            // sum. Example: e.X 500, form X 100 and container X offsets summing to
                            // 150 give 500 - 250 - 8 = 242. Likewise e.Y 400, form Y 50 and
                            // container Y offsets 120 give 400 - 170 - 30 = 200, plus val. Moving
                            // any of these containers in the form layout changes where dropped
                            // items land.
                            ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                            // All six system-field branches and the Text branch wire the same
                            // seven handlers. Selecting, moving, clicking and key handling for
                            // placed labels therefore happen in those handlers, not here. A label
                            // added without this wiring would never reach them.
                            ts.DragDrop += new DragEventHandler(Text_DragDrop);
                            ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                            ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                            ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                            ts.DragEnter += new DragEventHandler(text_DragOver);
                            ts.Click += new EventHandler(text_Click);
                            ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                            // White is set on the control only. None of the record fields set in
                            // this method holds a background color.
                            ts.BackColor = Color.White;
                            // A Label created in code already has AutoSize off, and this line
                            // keeps it that way. The label therefore stays at its default 100 x
                            // 23, so W and H in the record and the step added to val do not depend
                            // on the label's text.
                            ts.AutoSize = false;
                            // Pairs the on-screen label with a new CouponDataRow that holds what
                            // is recorded for the design. X, Y, W and H are copied from the label
                            // once here, not kept in step with the control by this method.
                            CouponObjectData A = new CouponObjectData(ts, new CouponDataRow());
                            // Each placed item gets its own GUID, and Parent_GUID links it to the
                            // current design in designguid.
                            A.CouD.GUID = Guid.NewGuid();
                            A.CouD.Parent_GUID = designguid;
                            // Labels, tables and images all record borders of 1 on every side,
                            // with width 1 and color 0. The two barcode branches record 0 for all
                            // of these.
                            A.CouD.BorderBottom = 1;
                            A.CouD.BorderColor = 0;
                            A.CouD.BorderLeft = 1;
                            A.CouD.BorderRight = 1;
                            A.CouD.BorderTop = 1;
                            A.CouD.BorderWidth = 1;
                            A.CouD.FieldName = "";
                            // Only this second assignment takes effect. The value label's record
                            // is the one that carries the system field, while the caption's record
                            // below keeps an empty FieldName.
                            A.CouD.FieldName = "CurrentUserCode";
                            // Font name and size are written to the record only. The label control
                            // keeps its default Font, because this method never applies the
                            // recorded font to it.
                            A.CouD.FontName = "Tahoma";
                            A.CouD.FontSiza = 8;
                            A.CouD.H = ts.Size.Height;
                            A.CouD.StrValue = ts.Text;
                            A.CouD.TextAlign = 4;
                            // Each label and table record gets its own empty Children list. The
                            // barcode and image records built later in this method get none.
                            A.CouD.Children = new ArrayList();
                            A.CouD.ValueFormat = "";
                            // Every listBox3 label record gets ValueType 1. In this method, only
                            // the listView3 field labels can take another ValueType, copied from
                            // the item's valueType.
                            A.CouD.ValueType = 1;
                            A.CouD.W = ts.Size.Width;
                            A.CouD.X = ts.Location.X;
                            A.CouD.Y = ts.Location.Y;
                            // Type codes used in this method: 1 for labels, 2 for images, 3 as the
                            // default for data fields, 6 for tables, 8 for barcodes.
                            A.CouD.Type = 1;
                            // Clearing inside the loop means that, after a drop of several
                            // listBox3 items, only the last item's labels remain selected.
                            selectedlable.Clear();
                            // Label and table records go to Text_al, and picture and barcode
                            // records go to Pic_al.
                            Text_al.Add(A);
                            // After the Clear above, the value label becomes the first of the two
                            // entries this item leaves in selectedlable.
                            selectedlable.Add(ts);
                            // The label joins the panel only after its Location has been computed,
                            // so it appears directly at the converted drop point.
                            DesAreaPanel.Controls.Add(ts);
                            // The black outline one pixel outside the new label marks it as
                            // selected. The erase loops at the top of each block remove it using
                            // the same geometry.
                            ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                            groupBox4.Visible = true;
                            k = 0;
                            doyouwanttosave = true;
                            // ts now refers to the caption. The value label stays reachable
                            // through DesAreaPanel.Controls, Text_al and selectedlable.
                            ts = new Label();
                            // Caption label. Its text is the list item's ToString, while its
                            // record keeps an empty FieldName and an empty StrValue.
                            ts.Text = listBox3.SelectedItems[l].ToString();
                            // The caption gets the same AllowDrop setting and handler wiring as
                            // the value label, so each label of the pair can be dragged and
                            // clicked on its own.
                            ts.AllowDrop = true;
                            ts.BorderStyle = BorderStyle.FixedSingle;
                            DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                            panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                            panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                            Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                            DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                            panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                            panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                            Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                            // Same conversion as for the value label, shifted right by the
                            // caption's own width plus 5. At the default Label width of 100, the
                            // caption starts 105 pixels right of the value label.
                            ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8 + ts.Width + 5, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                            // Here the outline is drawn before the caption is added to the panel,
                            // the reverse of the order used for the value label. Both use the same
                            // one-pixel-outside geometry.
                            ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                            ts.DragDrop += new DragEventHandler(Text_DragDrop);
                            ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                            ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                            ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                            ts.DragEnter += new DragEventHandler(text_DragOver);
                            ts.Click += new EventHandler(text_Click);
                            ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                            ts.BackColor = Color.White;
                            ts.AutoSize = false;
                            // The caption is added after its handlers are wired, and it is the
                            // second control this item adds to DesAreaPanel.
                            DesAreaPanel.Controls.Add(ts);
                            // A now points at a new record for the caption. The value label's
                            // record was already added to Text_al through the earlier reference,
                            // so reassigning A does not affect it.
                            A = new CouponObjectData(ts, new CouponDataRow());
                            A.CouD.GUID = Guid.NewGuid();
                            A.CouD.Parent_GUID = designguid;
                            A.CouD.BorderBottom = 1;
                            A.CouD.BorderColor = 0;
                            A.CouD.BorderLeft = 1;
                            A.CouD.BorderRight = 1;
                            A.CouD.BorderTop = 1;
                            A.CouD.BorderWidth = 1;
                            A.CouD.FieldName = "";
                            A.CouD.FontName = "Tahoma";
                            A.CouD.FontSiza = 8;
                            A.CouD.H = ts.Size.Height;
                            A.CouD.StrValue = "";
                            A.CouD.TextAlign = 4;
                            A.CouD.Children = new ArrayList();
                            A.CouD.ValueFormat = "";
                            A.CouD.ValueType = 1;
                            A.CouD.W = ts.Size.Width;
                            A.CouD.X = ts.Location.X;
                            A.CouD.Y = ts.Location.Y;
                            Text_al.Add(A);
                            A.CouD.Type = 1;
                            // Each two-label item leaves the value label and then the caption in
                            // selectedlable. When such an item is the last of the drop, the count
                            // is 2, so the buttons after the loop turn on as long as selectedpic
                            // is empty.
                            selectedlable.Add(ts);
                            // Advances only after both labels of the pair are placed, so the next
                            // pair starts one label height plus 5 lower.
                            val += ts.Height + 5;
                        #endregion

                        }
                        #region text

                        else
                            if (((FieldItem)listBox3.SelectedItems[l]).m_FieldName == "CurrentUser")
                            {
                                // Same two-label layout as CurrentUserCode, recorded with
                                // FieldName "CurrentUser".
                                groupBox4.Visible = true;
                                k = 0;
                                doyouwanttosave = true;
                                // Each branch declares its own ts and A, scoped to that branch, so
                                // no label or record object is shared between branches or between
                                // loop iterations.
                                Label ts = new Label();
                                ts.AllowDrop = true;
                                ts.BorderStyle = BorderStyle.FixedSingle;
                                DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                // val carries over between items of the same drop. Example: a
                                // CurrentUser item follows a CurrentUserCode item in
                                // SelectedItems, and the converted drop Y is 200. With labels at
                                // the default height of 23, the CurrentUser label lands at 200 +
                                // 28 = 228.
                                ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                                ts.DragDrop += new DragEventHandler(Text_DragDrop);
                                ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                                ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                                ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                                ts.DragEnter += new DragEventHandler(text_DragOver);
                                ts.Click += new EventHandler(text_Click);
                                ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                                ts.BackColor = Color.White;
                                ts.AutoSize = false;
                                CouponObjectData A = new CouponObjectData(ts, new CouponDataRow());
                                // Every label gets a fresh GUID, even when the same system field
                                // is dropped twice. Two CurrentUser labels are therefore separate
                                // records with separate identities.
                                A.CouD.GUID = Guid.NewGuid();
                                A.CouD.Parent_GUID = designguid;
                                A.CouD.BorderBottom = 1;
                                A.CouD.BorderColor = 0;
                                A.CouD.BorderLeft = 1;
                                A.CouD.BorderRight = 1;
                                A.CouD.BorderTop = 1;
                                A.CouD.BorderWidth = 1;
                                A.CouD.FieldName = "";
                                A.CouD.FieldName = "CurrentUser";
                                A.CouD.FontName = "Tahoma";
                                A.CouD.FontSiza = 8;
                                A.CouD.H = ts.Size.Height;
                                A.CouD.StrValue = ts.Text;
                                A.CouD.TextAlign = 4;
                                A.CouD.Children = new ArrayList();
                                A.CouD.ValueFormat = "";
                                A.CouD.ValueType = 1;
                                A.CouD.W = ts.Size.Width;
                                A.CouD.X = ts.Location.X;
                                A.CouD.Y = ts.Location.Y;
                                A.CouD.Type = 1;
                                // The Clear comes after the value label is created but before it
                                // is added. Entries from earlier items of this drop leave the
                                // selection here, while their controls and records stay on the
                                // design.
                                selectedlable.Clear();
                                Text_al.Add(A);
                                selectedlable.Add(ts);
                                DesAreaPanel.Controls.Add(ts);
                                ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                                groupBox4.Visible = true;
                                k = 0;
                                doyouwanttosave = true;
                                ts = new Label();
                                // The Location line below reads the caption's Width while it is
                                // still the new Label's default, whatever this text is. The
                                // caption's offset therefore does not depend on the length of the
                                // item's text.
                                ts.Text = listBox3.SelectedItems[l].ToString();
                                ts.AllowDrop = true;
                                ts.BorderStyle = BorderStyle.FixedSingle;
                                DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                // Example: with the value label at converted X 242, it covers
                                // pixels 242 to 341. The caption starts at 242 + 100 + 5 = 347 on
                                // the same row, leaving a 5-pixel gap after the value label's
                                // right edge.
                                ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8 + ts.Width + 5, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                                ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                                ts.DragDrop += new DragEventHandler(Text_DragDrop);
                                ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                                ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                                ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                                ts.DragEnter += new DragEventHandler(text_DragOver);
                                ts.Click += new EventHandler(text_Click);
                                ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                                ts.BackColor = Color.White;
                                ts.AutoSize = false;
                                DesAreaPanel.Controls.Add(ts);
                                A = new CouponObjectData(ts, new CouponDataRow());
                                A.CouD.GUID = Guid.NewGuid();
                                A.CouD.Parent_GUID = designguid;
                                A.CouD.BorderBottom = 1;
                                A.CouD.BorderColor = 0;
                                A.CouD.BorderLeft = 1;
                                A.CouD.BorderRight = 1;
                                A.CouD.BorderTop = 1;
                                A.CouD.BorderWidth = 1;
                                A.CouD.FieldName = "";
                                A.CouD.FontName = "Tahoma";
                                A.CouD.FontSiza = 8;
                                A.CouD.H = ts.Size.Height;
                                A.CouD.StrValue = "";
                                A.CouD.TextAlign = 4;
                                A.CouD.Children = new ArrayList();
                                A.CouD.ValueFormat = "";
                                A.CouD.ValueType = 1;
                                A.CouD.W = ts.Size.Width;
                                A.CouD.X = ts.Location.X;
                                A.CouD.Y = ts.Location.Y;
                                // The caption's record goes into Text_al next to the value
                                // label's, so one CurrentUser item adds two records to Text_al.
                                Text_al.Add(A);
                                A.CouD.Type = 1;
                                selectedlable.Add(ts);
                                // ts is the caption here, and its Height equals the value label's
                                // default of 23, so the next item moves down by 28.
                                val += ts.Height + 5;
                            }
                        #endregion
                            else
                                if (((FieldItem)listBox3.SelectedItems[l]).m_FieldName == "PagesCount")
                                {
                                    // Same two-label layout, recorded with FieldName "PagesCount".
                                    groupBox4.Visible = true;
                                    k = 0;
                                    doyouwanttosave = true;
                                    // PagesCount follows the CurrentUser pattern exactly. The
                                    // value label again shows no text, and the caption gets the
                                    // list item's text.
                                    Label ts = new Label();
                                    ts.AllowDrop = true;
                                    ts.BorderStyle = BorderStyle.FixedSingle;
                                    DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                    panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                    panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                    Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                    DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                    panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                    panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                    Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                    // Example for a third item in one drop: after two two-label
                                    // items, val is 56, so with a converted Y of 200 this label
                                    // lands at 256.
                                    ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                                    ts.DragDrop += new DragEventHandler(Text_DragDrop);
                                    ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                                    ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                                    ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                                    ts.DragEnter += new DragEventHandler(text_DragOver);
                                    ts.Click += new EventHandler(text_Click);
                                    ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                                    ts.BackColor = Color.White;
                                    ts.AutoSize = false;
                                    // The record is created before the label is added to the
                                    // panel. Its X, Y, W and H are read from the control's
                                    // Location and Size, which are already final.
                                    CouponObjectData A = new CouponObjectData(ts, new CouponDataRow());
                                    A.CouD.GUID = Guid.NewGuid();
                                    A.CouD.Parent_GUID = designguid;
                                    A.CouD.BorderBottom = 1;
                                    A.CouD.BorderColor = 0;
                                    A.CouD.BorderLeft = 1;
                                    A.CouD.BorderRight = 1;
                                    A.CouD.BorderTop = 1;
                                    A.CouD.BorderWidth = 1;
                                    A.CouD.FieldName = "";
                                    A.CouD.FieldName = "PagesCount";
                                    A.CouD.FontName = "Tahoma";
                                    A.CouD.FontSiza = 8;
                                    A.CouD.H = ts.Size.Height;
                                    A.CouD.StrValue = ts.Text;
                                    A.CouD.TextAlign = 4;
                                    A.CouD.Children = new ArrayList();
                                    A.CouD.ValueFormat = "";
                                    A.CouD.ValueType = 1;
                                    A.CouD.W = ts.Size.Width;
                                    A.CouD.X = ts.Location.X;
                                    A.CouD.Y = ts.Location.Y;
                                    A.CouD.Type = 1;
                                    // Entries from earlier items are dropped from selectedlable
                                    // here, but their controls and their Text_al records stay on
                                    // the design.
                                    selectedlable.Clear();
                                    Text_al.Add(A);
                                    selectedlable.Add(ts);
                                    DesAreaPanel.Controls.Add(ts);
                                    ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                                    groupBox4.Visible = true;
                                    k = 0;
                                    doyouwanttosave = true;
                                    ts = new Label();
                                    // The caption copies only the visible item text. Its record's
                                    // FieldName and StrValue both stay empty, so the record keeps
                                    // none of this text.
                                    ts.Text = listBox3.SelectedItems[l].ToString();
                                    ts.AllowDrop = true;
                                    ts.BorderStyle = BorderStyle.FixedSingle;
                                    DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                    panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                    panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                    Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                    DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                    panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                    panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                    Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                    // The caption uses the same val as its value label, so both
                                    // sit on one row. Only the X term differs, by the caption's
                                    // width plus 5.
                                    ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8 + ts.Width + 5, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                                    ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                                    ts.DragDrop += new DragEventHandler(Text_DragDrop);
                                    ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                                    ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                                    ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                                    ts.DragEnter += new DragEventHandler(text_DragOver);
                                    ts.Click += new EventHandler(text_Click);
                                    ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                                    ts.BackColor = Color.White;
                                    ts.AutoSize = false;
                                    // The caption is the last control this item adds. The loop
                                    // moves on only after the caption's record is stored and val
                                    // is advanced.
                                    DesAreaPanel.Controls.Add(ts);
                                    A = new CouponObjectData(ts, new CouponDataRow());
                                    A.CouD.GUID = Guid.NewGuid();
                                    A.CouD.Parent_GUID = designguid;
                                    A.CouD.BorderBottom = 1;
                                    A.CouD.BorderColor = 0;
                                    A.CouD.BorderLeft = 1;
                                    A.CouD.BorderRight = 1;
                                    A.CouD.BorderTop = 1;
                                    A.CouD.BorderWidth = 1;
                                    A.CouD.FieldName = "";
                                    A.CouD.FontName = "Tahoma";
                                    A.CouD.FontSiza = 8;
                                    A.CouD.H = ts.Size.Height;
                                    A.CouD.StrValue = "";
                                    A.CouD.TextAlign = 4;
                                    A.CouD.Children = new ArrayList();
                                    A.CouD.ValueFormat = "";
                                    A.CouD.ValueType = 1;
                                    A.CouD.W = ts.Size.Width;
                                    A.CouD.X = ts.Location.X;
                                    A.CouD.Y = ts.Location.Y;
                                    Text_al.Add(A);
                                    A.CouD.Type = 1;
                                    selectedlable.Add(ts);
                                    // Example: after three two-label items, val is 3 × 28 = 84 at
                                    // the default label height.
                                    val += ts.Height + 5;
                                }
                                else
                                    if (((FieldItem)listBox3.SelectedItems[l]).m_FieldName == "PageNumber")
                                    {
                                        // Same two-label layout, recorded with FieldName
                                        // "PageNumber".
                                        groupBox4.Visible = true;
                                        k = 0;
                                        doyouwanttosave = true;
                                        // A PageNumber item produces the same control and record
                                        // layout as a PagesCount item. Choosing between them
                                        // changes only the FieldName string on the first record.
                                        Label ts = new Label();
                                        ts.AllowDrop = true;
                                        ts.BorderStyle = BorderStyle.FixedSingle;
                                        DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                        panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                        panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                        Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                        DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                        panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                        panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                        Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                        // X and Y are computed in one expression from e, the
                                        // form's Location and the container offsets. The label's
                                        // place is fixed at drop time, and this method does not
                                        // revisit it if the form moves later.
                                        ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                                        ts.DragDrop += new DragEventHandler(Text_DragDrop);
                                        ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                                        ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                                        ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                                        ts.DragEnter += new DragEventHandler(text_DragOver);
                                        ts.Click += new EventHandler(text_Click);
                                        ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                                        ts.BackColor = Color.White;
                                        ts.AutoSize = false;
                                        CouponObjectData A = new CouponObjectData(ts, new CouponDataRow());
                                        A.CouD.GUID = Guid.NewGuid();
                                        A.CouD.Parent_GUID = designguid;
                                        A.CouD.BorderBottom = 1;
                                        A.CouD.BorderColor = 0;
                                        A.CouD.BorderLeft = 1;
                                        A.CouD.BorderRight = 1;
                                        A.CouD.BorderTop = 1;
                                        A.CouD.BorderWidth = 1;
                                        A.CouD.FieldName = "";
                                        // The empty string from the line above is overwritten at
                                        // once, so PageNumber is what ends up in FieldName.
                                        A.CouD.FieldName = "PageNumber";
                                        A.CouD.FontName = "Tahoma";
                                        A.CouD.FontSiza = 8;
                                        A.CouD.H = ts.Size.Height;
                                        A.CouD.StrValue = ts.Text;
                                        A.CouD.TextAlign = 4;
                                        A.CouD.Children = new ArrayList();
                                        A.CouD.ValueFormat = "";
                                        A.CouD.ValueType = 1;
                                        A.CouD.W = ts.Size.Width;
                                        A.CouD.X = ts.Location.X;
                                        A.CouD.Y = ts.Location.Y;
                                        A.CouD.Type = 1;
                                        selectedlable.Clear();
                                        Text_al.Add(A);
                                        selectedlable.Add(ts);
                                        // The value label is added to the panel right after it
                                        // joins selectedlable, and its outline is drawn once it is
                                        // in place.
                                        DesAreaPanel.Controls.Add(ts);
                                        ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                                        groupBox4.Visible = true;
                                        k = 0;
                                        doyouwanttosave = true;
                                        ts = new Label();
                                        // The caption text comes from the item's ToString, while
                                        // the branch was chosen by its m_FieldName. The two values
                                        // are read from the item separately.
                                        ts.Text = listBox3.SelectedItems[l].ToString();
                                        ts.AllowDrop = true;
                                        ts.BorderStyle = BorderStyle.FixedSingle;
                                        DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                        panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                        panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                        Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                        DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                        panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                        panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                        Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                        // The caption's Y expression repeats the value label's
                                        // exactly, including + val, so the pair stays aligned on
                                        // one row.
                                        ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8 + ts.Width + 5, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                                        ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                                        ts.DragDrop += new DragEventHandler(Text_DragDrop);
                                        ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                                        ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                                        ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                                        ts.DragEnter += new DragEventHandler(text_DragOver);
                                        ts.Click += new EventHandler(text_Click);
                                        ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                                        ts.BackColor = Color.White;
                                        ts.AutoSize = false;
                                        // In every two-label branch, the caption joins
                                        // DesAreaPanel.Controls only after its handlers are
                                        // attached.
                                        DesAreaPanel.Controls.Add(ts);
                                        A = new CouponObjectData(ts, new CouponDataRow());
                                        A.CouD.GUID = Guid.NewGuid();
                                        A.CouD.Parent_GUID = designguid;
                                        A.CouD.BorderBottom = 1;
                                        A.CouD.BorderColor = 0;
                                        A.CouD.BorderLeft = 1;
                                        A.CouD.BorderRight = 1;
                                        A.CouD.BorderTop = 1;
                                        A.CouD.BorderWidth = 1;
                                        A.CouD.FieldName = "";
                                        A.CouD.FontName = "Tahoma";
                                        A.CouD.FontSiza = 8;
                                        A.CouD.H = ts.Size.Height;
                                        A.CouD.StrValue = "";
                                        A.CouD.TextAlign = 4;
                                        A.CouD.Children = new ArrayList();
                                        A.CouD.ValueFormat = "";
                                        A.CouD.ValueType = 1;
                                        A.CouD.W = ts.Size.Width;
                                        A.CouD.X = ts.Location.X;
                                        A.CouD.Y = ts.Location.Y;
                                        Text_al.Add(A);
                                        A.CouD.Type = 1;
                                        selectedlable.Add(ts);
                                        // val grows only after the caption is placed, so both
                                        // labels of one item use the same val.
                                        val += ts.Height + 5;
                                    }
                                    else
                                        if (((FieldItem)listBox3.SelectedItems[l]).m_FieldName == "PrintingTime")
                                        {
                                            // Same two-label layout, recorded with FieldName
                                            // "PrintingTime".
                                            groupBox4.Visible = true;
                                            k = 0;
                                            doyouwanttosave = true;
                                            // PrintingTime follows the same pattern. As in the
                                            // other system-field branches, the value label gets no
                                            // Text before it is placed.
                                            Label ts = new Label();
                                            ts.AllowDrop = true;
                                            ts.BorderStyle = BorderStyle.FixedSingle;
                                            DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                            panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                            panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                            Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                            DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                            panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                            panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                            Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                            // Example with both coordinates: e at (500, 400), the
                                            // form at (100, 50), and container sums of 150 for X
                                            // and 120 for Y. The first item lands at (242, 200)
                                            // and the second at (242, 228).
                                            ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                                            ts.DragDrop += new DragEventHandler(Text_DragDrop);
                                            ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                                            ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                                            ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                                            ts.DragEnter += new DragEventHandler(text_DragOver);
                                            ts.Click += new EventHandler(text_Click);
                                            ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                                            ts.BackColor = Color.White;
                                            ts.AutoSize = false;
                                            CouponObjectData A = new CouponObjectData(ts, new CouponDataRow());
                                            A.CouD.GUID = Guid.NewGuid();
                                            A.CouD.Parent_GUID = designguid;
                                            A.CouD.BorderBottom = 1;
                                            A.CouD.BorderColor = 0;
                                            A.CouD.BorderLeft = 1;
                                            A.CouD.BorderRight = 1;
                                            A.CouD.BorderTop = 1;
                                            A.CouD.BorderWidth = 1;
                                            A.CouD.FieldName = "";
                                            // The record holds PrintingTime as its field, and
                                            // StrValue stays the label's empty text.
                                            A.CouD.FieldName = "PrintingTime";
                                            A.CouD.FontName = "Tahoma";
                                            A.CouD.FontSiza = 8;
                                            A.CouD.H = ts.Size.Height;
                                            A.CouD.StrValue = ts.Text;
                                            A.CouD.TextAlign = 4;
                                            A.CouD.Children = new ArrayList();
                                            A.CouD.ValueFormat = "";
                                            A.CouD.ValueType = 1;
                                            A.CouD.W = ts.Size.Width;
                                            A.CouD.X = ts.Location.X;
                                            A.CouD.Y = ts.Location.Y;
                                            A.CouD.Type = 1;
                                            // This line discards the selection entries left by
                                            // earlier items of this drop, keeping only what this
                                            // item adds next.
                                            selectedlable.Clear();
                                            Text_al.Add(A);
                                            selectedlable.Add(ts);
                                            DesAreaPanel.Controls.Add(ts);
                                            ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                                            groupBox4.Visible = true;
                                            k = 0;
                                            doyouwanttosave = true;
                                            ts = new Label();
                                            // The caption copies the item's text onto the control,
                                            // and this is the only place in the pair where that
                                            // text appears.
                                            ts.Text = listBox3.SelectedItems[l].ToString();
                                            ts.AllowDrop = true;
                                            ts.BorderStyle = BorderStyle.FixedSingle;
                                            DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                            panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                            panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                            Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                            DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                            panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                            panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                            Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                            // The caption's X depends on e.X and the caption's own
                                            // Width, not on the value label's Width. With both at
                                            // the default 100, the pair is separated by a 5-pixel
                                            // gap.
                                            ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8 + ts.Width + 5, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                                            ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                                            ts.DragDrop += new DragEventHandler(Text_DragDrop);
                                            ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                                            ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                                            ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                                            ts.DragEnter += new DragEventHandler(text_DragOver);
                                            ts.Click += new EventHandler(text_Click);
                                            ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                                            ts.BackColor = Color.White;
                                            ts.AutoSize = false;
                                            DesAreaPanel.Controls.Add(ts);
                                            // The caption record is built after the caption is
                                            // already on the panel, so its X and Y come from the
                                            // final Location.
                                            A = new CouponObjectData(ts, new CouponDataRow());
                                            A.CouD.GUID = Guid.NewGuid();
                                            A.CouD.Parent_GUID = designguid;
                                            A.CouD.BorderBottom = 1;
                                            A.CouD.BorderColor = 0;
                                            A.CouD.BorderLeft = 1;
                                            A.CouD.BorderRight = 1;
                                            A.CouD.BorderTop = 1;
                                            A.CouD.BorderWidth = 1;
                                            A.CouD.FieldName = "";
                                            A.CouD.FontName = "Tahoma";
                                            A.CouD.FontSiza = 8;
                                            A.CouD.H = ts.Size.Height;
                                            A.CouD.StrValue = "";
                                            A.CouD.TextAlign = 4;
                                            A.CouD.Children = new ArrayList();
                                            A.CouD.ValueFormat = "";
                                            A.CouD.ValueType = 1;
                                            A.CouD.W = ts.Size.Width;
                                            A.CouD.X = ts.Location.X;
                                            A.CouD.Y = ts.Location.Y;
                                            Text_al.Add(A);
                                            A.CouD.Type = 1;
                                            selectedlable.Add(ts);
                                            // After a PrintingTime item, the next item in the drop
                                            // starts one label height plus 5 lower, as after the
                                            // other system fields.
                                            val += ts.Height + 5;
                                        }
                                        else
                                            if (((FieldItem)listBox3.SelectedItems[l]).m_FieldName == "PrintingDate")
                                            {
                                                // Same two-label layout, recorded with FieldName
                                                // "PrintingDate".
                                                groupBox4.Visible = true;
                                                k = 0;
                                                doyouwanttosave = true;
                                                // PrintingDate is the last of the two-label system
                                                // fields. An item whose m_FieldName matches none of
                                                // these six falls through to the Text test below.
                                                Label ts = new Label();
                                                ts.AllowDrop = true;
                                                ts.BorderStyle = BorderStyle.FixedSingle;
                                                DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                                panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                                panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                                Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                                DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                                panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                                panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                                Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                                // For the first item of a drop, val is still 0 when
                                                // this Location is computed, so that item sits
                                                // exactly at the converted drop point.
                                                ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                                                ts.DragDrop += new DragEventHandler(Text_DragDrop);
                                                ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                                                ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                                                ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                                                ts.DragEnter += new DragEventHandler(text_DragOver);
                                                ts.Click += new EventHandler(text_Click);
                                                ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                                                ts.BackColor = Color.White;
                                                ts.AutoSize = false;
                                                CouponObjectData A = new CouponObjectData(ts, new CouponDataRow());
                                                A.CouD.GUID = Guid.NewGuid();
                                                A.CouD.Parent_GUID = designguid;
                                                A.CouD.BorderBottom = 1;
                                                A.CouD.BorderColor = 0;
                                                A.CouD.BorderLeft = 1;
                                                A.CouD.BorderRight = 1;
                                                A.CouD.BorderTop = 1;
                                                A.CouD.BorderWidth = 1;
                                                A.CouD.FieldName = "";
                                                // After the empty assignment just before it, the
                                                // record ends with FieldName PrintingDate.
                                                A.CouD.FieldName = "PrintingDate";
                                                A.CouD.FontName = "Tahoma";
                                                A.CouD.FontSiza = 8;
                                                A.CouD.H = ts.Size.Height;
                                                A.CouD.StrValue = ts.Text;
                                                A.CouD.TextAlign = 4;
                                                A.CouD.Children = new ArrayList();
                                                A.CouD.ValueFormat = "";
                                                A.CouD.ValueType = 1;
                                                A.CouD.W = ts.Size.Width;
                                                A.CouD.X = ts.Location.X;
                                                A.CouD.Y = ts.Location.Y;
                                                A.CouD.Type = 1;
                                                // Only entries added from here on stay selected,
                                                // unless a later item in the loop clears them again.
                                                selectedlable.Clear();
                                                Text_al.Add(A);
                                                selectedlable.Add(ts);
                                                DesAreaPanel.Controls.Add(ts);
                                                ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                                                groupBox4.Visible = true;
                                                k = 0;
                                                doyouwanttosave = true;
                                                ts = new Label();
                                                // The caption text comes from the selected item at
                                                // position l, the same item whose m_FieldName chose
                                                // this branch.
                                                ts.Text = listBox3.SelectedItems[l].ToString();
                                                ts.AllowDrop = true;
                                                ts.BorderStyle = BorderStyle.FixedSingle;
                                                DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                                panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                                panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                                Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                                DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                                panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                                panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                                Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                                // The caption's X and Y are computed again from e
                                                // rather than from the value label's Location.
                                                // Changing the value label's formula alone would
                                                // split the pair.
                                                ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8 + ts.Width + 5, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                                                ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                                                ts.DragDrop += new DragEventHandler(Text_DragDrop);
                                                ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                                                ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                                                ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                                                ts.DragEnter += new DragEventHandler(text_DragOver);
                                                ts.Click += new EventHandler(text_Click);
                                                ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                                                ts.BackColor = Color.White;
                                                ts.AutoSize = false;
                                                DesAreaPanel.Controls.Add(ts);
                                                // Like every caption record, this one gets its own
                                                // new GUID and is tied to designguid through
                                                // Parent_GUID.
                                                A = new CouponObjectData(ts, new CouponDataRow());
                                                A.CouD.GUID = Guid.NewGuid();
                                                A.CouD.Parent_GUID = designguid;
                                                A.CouD.BorderBottom = 1;
                                                A.CouD.BorderColor = 0;
                                                A.CouD.BorderLeft = 1;
                                                A.CouD.BorderRight = 1;
                                                A.CouD.BorderTop = 1;
                                                A.CouD.BorderWidth = 1;
                                                A.CouD.FieldName = "";
                                                A.CouD.FontName = "Tahoma";
                                                A.CouD.FontSiza = 8;
                                                A.CouD.H = ts.Size.Height;
                                                A.CouD.StrValue = "";
                                                A.CouD.TextAlign = 4;
                                                A.CouD.Children = new ArrayList();
                                                A.CouD.ValueFormat = "";
                                                A.CouD.ValueType = 1;
                                                A.CouD.W = ts.Size.Width;
                                                A.CouD.X = ts.Location.X;
                                                A.CouD.Y = ts.Location.Y;
                                                Text_al.Add(A);
                                                A.CouD.Type = 1;
                                                selectedlable.Add(ts);
                                                // Leaving this branch, val has grown by the
                                                // caption's height plus 5.
                                                val += ts.Height + 5;
                                            }
                                            #region txt
                                            else
                                                if (((FieldItem)listBox3.SelectedItems[l]).m_FieldName == "Text")
                                                {
                                                    // Free text adds a single blank label with no
                                                    // caption and no bound field. val is not advanced
                                                    // here, so a further item in the same drop is placed
                                                    // at the same height.
                                                    groupBox4.Visible = true;
                                                    // The Text branch creates a single control, so it
                                                    // sets groupBox4 and doyouwanttosave once instead of
                                                    // twice as the two-label branches do.
                                                    k = 0;
                                                    doyouwanttosave = true;
                                                    Label ts = new Label();
                                                    // The free-text label starts with an empty Text, and
                                                    // its record's StrValue is also set to an empty
                                                    // string.
                                                    ts.Text = "";
                                                    ts.AllowDrop = true;
                                                    ts.BorderStyle = BorderStyle.FixedSingle;
                                                    DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                                    panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                                    panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                                    
                                                    Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                                    DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                                    panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                                    panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                                    Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                                    ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                                                    // Unlike the system-field value labels, this label's
                                                    // outline is drawn before its handlers are wired and
                                                    // before it joins the panel.
                                                    ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                                                    ts.DragDrop += new DragEventHandler(Text_DragDrop);
                                                    ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                                                    ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                                                    ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                                                    ts.DragEnter += new DragEventHandler(text_DragOver);
                                                    ts.Click += new EventHandler(text_Click);
                                                    ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                                                    ts.BackColor = Color.White;
                                                    ts.AutoSize = false;
                                                    // The control is centered while the record keeps
                                                    // TextAlign 4; this method sets the two
                                                    // independently.
                                                    ts.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                                                    // The label is added to the panel before its record
                                                    // is built, so X, Y, W and H below come from the
                                                    // placed control.
                                                    DesAreaPanel.Controls.Add(ts);
                                                    DataAccess.CouponObjectData A = new DataAccess.CouponObjectData(ts, new DataAccess.CouponDataRow());
                                                    A.CouD.GUID = Guid.NewGuid();
                                                    A.CouD.Parent_GUID = designguid;
                                                    A.CouD.BorderBottom = 1;
                                                    A.CouD.BorderColor = 0;
                                                    A.CouD.BorderLeft = 1;
                                                    A.CouD.BorderRight = 1;
                                                    A.CouD.BorderTop = 1;
                                                    A.CouD.BorderWidth = 1;
                                                    A.CouD.FieldName = "";
                                                    A.CouD.FontName = "Tahoma";
                                                    A.CouD.FontSiza = 8;
                                                    A.CouD.H = ts.Size.Height;
                                                    A.CouD.StrValue = "";
                                                    A.CouD.TextAlign = 4;
                                                    A.CouD.Children = new ArrayList();
                                                    A.CouD.ValueFormat = "";
                                                    A.CouD.ValueType = 1;
                                                    A.CouD.W = ts.Size.Width;
                                                    A.CouD.X = ts.Location.X;
                                                    A.CouD.Y = ts.Location.Y;
                                                    // Free text is recorded as Type 1 with an empty
                                                    // FieldName and an empty StrValue.
                                                    A.CouD.Type = 1;
                                                    Text_al.Add(A);
                                                    // The Clear comes after Text_al.Add and before this
                                                    // label joins the selection, so a Text item leaves
                                                    // exactly one entry. When it is the last item of a
                                                    // drop, the fifteen buttons after the loop end
                                                    // disabled.
                                                    selectedlable.Clear();
                                                    selectedlable.Add(ts);
                                                }
                                            #endregion
                                                else
                                                    if (listBox3.SelectedItems[l].ToString() == "EAN Barcode")
                                                    {
                                                        // This is the only test in the chain that compares
                                                        // the item's ToString rather than its m_FieldName.
                                                        // Any item whose text is EAN Barcode takes this
                                                        // branch, provided its m_FieldName matched none of
                                                        // the earlier names.
                                                        try
                                                        {
                                                            // Runs before readBacodePropFromInterface (below)
                                                            // copies barcode settings into the record, so the
                                                            // new barcode starts from what
                                                            // BarcodeProp_SetDefault puts in place.
                                                            BarcodeProp_SetDefault();
                                                            // EAN barcodes are not added to selectedlable or
                                                            // selectedpic, so after the drop they are placed but
                                                            // not selected.
                                                            groupBox4.Visible = true;
                                                            doyouwanttosave = true;
                                                            // In the barcode and image branches, A is the
                                                            // PictureBox and B is its record, the reverse of the
                                                            // naming used in the label branches.
                                                            PictureBox A = new PictureBox();
                                                            A.BorderStyle = BorderStyle.FixedSingle;
                                                            A.AllowDrop = true;
                                                            A.SizeMode = PictureBoxSizeMode.StretchImage;
                                                            // Barcodes are placed at a fixed (20, 20), not at
                                                            // the drop point, and do not use val. The blank 100
                                                            // x 50 bitmap is only a placeholder, stretched into
                                                            // the 150 x 50 box until GetBarcodeImage replaces
                                                            // it.
                                                            A.Location = new System.Drawing.Point(20, 20);
                                                            // Only the control holds this bitmap, and it is
                                                            // never written to the record.
                                                            Bitmap b = new Bitmap(100, 50);
                                                            A.Image = b;
                                                            A.Size = new System.Drawing.Size(150, 50);
                                                            // Pictures use the Pic_ and pic_ handlers instead of
                                                            // the text handlers. They get no DragDrop,
                                                            // DragEnter, Click or PreviewKeyDown wiring, even
                                                            // though AllowDrop is on.
                                                            A.MouseDown += new MouseEventHandler(Pic_MouseDown);
                                                            A.MouseMove += new MouseEventHandler(Pic_MouseMove);
                                                            A.MouseUp += new MouseEventHandler(pic_Mouseup);
                                                            A.MouseClick += new MouseEventHandler(pic_Click);
                                                            // The box is on the panel from here on. If a later
                                                            // step in this try throws, it stays there with no
                                                            // record in Pic_al.
                                                            DesAreaPanel.Controls.Add(A);
                                                            // BringToFront puts the box above the controls
                                                            // already on the panel. Every barcode and image
                                                            // starts at (20, 20), so a new one covers anything
                                                            // already placed there.
                                                            A.BringToFront();
                                                            CouponObjectData B = new CouponObjectData(A, new CouponDataRow());
                                                            B.CouD.GUID = Guid.NewGuid();
                                                            B.CouD.Parent_GUID = designguid;
                                                            // The record's border fields are 0 for barcodes,
                                                            // even though the control shows a FixedSingle border
                                                            // on the panel.
                                                            B.CouD.BorderBottom = 0;
                                                            B.CouD.BorderColor = 0;
                                                            B.CouD.BorderLeft = 0;
                                                            B.CouD.BorderRight = 0;
                                                            B.CouD.BorderTop = 0;
                                                            B.CouD.BorderWidth = 0;
                                                            B.CouD.FieldName = "";
                                                            B.CouD.FontName = "Tahoma";
                                                            B.CouD.FontSiza = 8;
                                                            // H is 50 in this EAN branch and 30 in the Barcode
                                                            // branch, in both cases read from the box size.
                                                            B.CouD.H = A.Size.Height;
                                                            // No dialog is shown for barcodes, so this takes
                                                            // whatever file name openFileDialog1 holds at that
                                                            // moment.
                                                            B.CouD.StrValue = openFileDialog1.FileName;
                                                            B.CouD.TextAlign = 4;
                                                            // Barcodes are type 8 with ValueType 0 and all
                                                            // record borders at 0.
                                                            B.CouD.Type = 8;
                                                            B.CouD.ValueFormat = "";
                                                            B.CouD.ValueType = 0;
                                                            // At this point the EAN record stands at X 20, Y 20,
                                                            // W 150, H 50, before readBacodePropFromInterface is
                                                            // called with it.
                                                            B.CouD.W = A.Size.Width;
                                                            B.CouD.X = A.Location.X;
                                                            B.CouD.Y = A.Location.Y;
                                                            // Passed by ref so the method fills the record in
                                                            // place. This compiles only while CouD is a field,
                                                            // not a property.
                                                            readBacodePropFromInterface(ref B.CouD);
                                                            // The image is built after the settings are read
                                                            // into the record, so it reflects them.
                                                            Image v = GetBarcodeImage(B.CouD);
                                                            // If GetBarcodeImage throws, the box keeps the blank
                                                            // placeholder and the catch shows the message.
                                                            A.Image = v;
                                                            // Barcode records join Pic_al together with image
                                                            // records, and Text_al receives nothing from this
                                                            // branch.
                                                            Pic_al.Add(B);
                                                        }
                                                        catch (Exception d)
                                                        {
                                                            // Errors are shown and swallowed, and the loop goes
                                                            // on with the next selected item.
                                                            MessageBox.Show(d.Message);
                                                        }
                                                        #region DisplayHandlingForSingleElement
                                                        // Multi-item alignment and spacing commands need at
                                                        // least two label or table items and no selected
                                                        // pictures. The barcode and image branches change
                                                        // neither list, so this reflects the selection left
                                                        // by earlier branches.
                                                        if (selectedlable.Count > 1 && selectedpic.Count == 0)
                                                        {
                                                            // In every block of this method, the fifteen
                                                            // commands below are switched as one group. A new
                                                            // multi-selection command has to be added to each of
                                                            // these lists to follow the same rule.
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
                                                            // A selection with one entry, an empty selection, or
                                                            // any selected picture turns all fifteen off.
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
                                                        #endregion
                                                    }
                                                    else if (((FieldItem)listBox3.SelectedItems[l]).m_FieldName == "Barcode")
                                                    {
                                                        // The Barcode branch repeats the EAN steps. It
                                                        // differs in matching on m_FieldName and in using a
                                                        // 120 x 30 box instead of 150 x 50.
                                                        try
                                                        {
                                                            // BarcodeProp_SetDefault runs once for each barcode
                                                            // item, before any control for it exists.
                                                            BarcodeProp_SetDefault();
                                                            groupBox4.Visible = true;
                                                            doyouwanttosave = true;
                                                            PictureBox A = new PictureBox();
                                                            A.BorderStyle = BorderStyle.FixedSingle;
                                                            A.AllowDrop = true;
                                                            A.SizeMode = PictureBoxSizeMode.StretchImage;
                                                            A.Location = new System.Drawing.Point(20, 20);
                                                            // The placeholder and the box are both 120 x 30, so
                                                            // the placeholder is shown at its own size until the
                                                            // generated image replaces it.
                                                            Bitmap b = new Bitmap(120, 30);
                                                            A.Image = b;
                                                            A.Size = new System.Drawing.Size(120, 30);
                                                            A.MouseDown += new MouseEventHandler(Pic_MouseDown);
                                                            A.MouseMove += new MouseEventHandler(Pic_MouseMove);
                                                            A.MouseUp += new MouseEventHandler(pic_Mouseup);
                                                            A.MouseClick += new MouseEventHandler(pic_Click);
                                                            DesAreaPanel.Controls.Add(A);
                                                            A.BringToFront();
                                                            CouponObjectData B = new CouponObjectData(A, new CouponDataRow());
                                                            B.CouD.GUID = Guid.NewGuid();
                                                            B.CouD.Parent_GUID = designguid;
                                                            B.CouD.BorderBottom = 0;
                                                            B.CouD.BorderColor = 0;
                                                            B.CouD.BorderLeft = 0;
                                                            B.CouD.BorderRight = 0;
                                                            B.CouD.BorderTop = 0;
                                                            B.CouD.BorderWidth = 0;
                                                            B.CouD.FieldName = "";
                                                            B.CouD.FontName = "Tahoma";
                                                            B.CouD.FontSiza = 8;
                                                            B.CouD.H = A.Size.Height;
                                                            B.CouD.StrValue = openFileDialog1.FileName;
                                                            B.CouD.TextAlign = 4;
                                                            B.CouD.Type = 8;
                                                            B.CouD.ValueFormat = "";
                                                            B.CouD.ValueType = 0;
                                                            B.CouD.W = A.Size.Width;
                                                            B.CouD.X = A.Location.X;
                                                            B.CouD.Y = A.Location.Y;
                                                            // The ref argument lets readBacodePropFromInterface
                                                            // write into B.CouD itself. GetBarcodeImage on the
                                                            // next line receives the record after that call.
                                                            readBacodePropFromInterface(ref B.CouD);
                                                            Image v = GetBarcodeImage(B.CouD);
                                                            A.Image = v;
                                                            // The record is stored only after the image has been
                                                            // generated and assigned to the box.
                                                            Pic_al.Add(B);
                                                        }
                                                        catch (Exception d)
                                                        {
                                                            MessageBox.Show(d.Message);
                                                        }
                                                        #region DisplayHandlingForSingleElement
                                                        // This check sits outside the try, so it runs
                                                        // whether or not the barcode was created.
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
                                                        #endregion
                                                    }
                                                    else
                                                    {
                                                        #region pictureBox
                                                        // Any other listBox3 item is treated as an image. A
                                                        // file dialog opens for each such item, and Cancel
                                                        // adds nothing.
                                                        try
                                                        {
                                                            // A modal dialog opens for each image item. A drop
                                                            // of several image items shows the dialog once per
                                                            // item, and each OK places one more 150 x 150 box at
                                                            // (20, 20).
                                                            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                                                            {
                                                                // groupBox4 and doyouwanttosave change only after
                                                                // OK, so cancelling leaves both unchanged.
                                                                groupBox4.Visible = true;
                                                                doyouwanttosave = true;
                                                                byte[] dataimage;

                                                                // The last backslash-separated segment, the file
                                                                // name, becomes the control's Name.
                                                                String[] s = openFileDialog1.FileName.Split('\\');
                                                                PictureBox A = new PictureBox();
                                                                A.BorderStyle = BorderStyle.FixedSingle;
                                                                // In this method, Name is set only for images;
                                                                // labels, barcodes and tables stay unnamed.
                                                                A.Name = s[s.Length - 1];
                                                                A.AllowDrop = true;
                                                                A.SizeMode = PictureBoxSizeMode.StretchImage;
                                                                A.Location = new System.Drawing.Point(20, 20);
                                                                // The file bytes are kept in dataimage and stored in
                                                                // the record further down, so the design carries the
                                                                // image content as well as its path in StrValue.
                                                                // Convert.ToInt32 throws for a file longer than
                                                                // int.MaxValue bytes, and the catch below reports
                                                                // it.
                                                                FileStream fs = new FileStream(openFileDialog1.FileName, FileMode.Open, FileAccess.Read);
                                                                // The buffer is sized from the stream's Length. An
                                                                // empty file gives an empty array, the Bitmap
                                                                // constructor below then throws, and the catch
                                                                // reports the message.
                                                                dataimage = new byte[fs.Length];
                                                                fs.Read(dataimage, 0, Convert.ToInt32(fs.Length));
                                                                // The Bitmap reads from a MemoryStream over the
                                                                // copied bytes, so the FileStream can be closed
                                                                // right after without the image holding the file
                                                                // open.
                                                                Image image = new Bitmap(new MemoryStream(dataimage));
                                                                fs.Close();
                                                                // The box shows the decoded image, while the record
                                                                // below stores the raw bytes read from the file, not
                                                                // a re-encoded copy.
                                                                A.Image = image;
                                                                // Fixed 150 x 150 with StretchImage, so the picture
                                                                // is scaled to the box whatever its aspect ratio.
                                                                // Like barcodes, images go to (20, 20) rather than
                                                                // the drop point.
                                                                A.Size = new System.Drawing.Size(150, 150);
                                                                // Images share the handler set used by barcodes, so
                                                                // both kinds of picture are moved and clicked
                                                                // through the same methods.
                                                                A.MouseDown += new MouseEventHandler(Pic_MouseDown);
                                                                A.MouseMove += new MouseEventHandler(Pic_MouseMove);
                                                                A.MouseUp += new MouseEventHandler(pic_Mouseup);
                                                                A.MouseClick += new MouseEventHandler(pic_Click);
                                                                DesAreaPanel.Controls.Add(A);
                                                                A.BringToFront();
                                                                CouponObjectData B = new CouponObjectData(A, new CouponDataRow());
                                                                B.CouD.GUID = Guid.NewGuid();
                                                                B.CouD.Parent_GUID = designguid;
                                                                // Unlike barcodes, image records keep borders of 1
                                                                // on every side.
                                                                B.CouD.BorderBottom = 1;
                                                                B.CouD.BorderColor = 0;
                                                                B.CouD.BorderLeft = 1;
                                                                B.CouD.BorderRight = 1;
                                                                B.CouD.BorderTop = 1;
                                                                B.CouD.BorderWidth = 1;
                                                                B.CouD.FieldName = "";
                                                                B.CouD.FontName = "Tahoma";
                                                                B.CouD.FontSiza = 8;
                                                                B.CouD.H = A.Size.Height;
                                                                B.CouD.StrValue = openFileDialog1.FileName;
                                                                B.CouD.TextAlign = 4;
                                                                // Image records get Type 2, and their ValueType of 0
                                                                // matches the barcode records.
                                                                B.CouD.Type = 2;
                                                                B.CouD.ValueFormat = "";
                                                                B.CouD.ValueType = 0;
                                                                B.CouD.W = A.Size.Width;
                                                                B.CouD.X = A.Location.X;
                                                                B.CouD.Y = A.Location.Y;
                                                                B.CouD.image = dataimage;
                                                                // The record joins Pic_al only after the file was
                                                                // read and decoded. A cancelled dialog or a read
                                                                // error adds no record.
                                                                Pic_al.Add(B);
                                                            }
                                                        }
                                                        catch (Exception d)
                                                        {
                                                            MessageBox.Show(d.Message);
                                                        }
                                                        #region DisplayHandlingForSingleElement
                                                        // The buttons are re-evaluated even when the dialog
                                                        // was cancelled, using the selection left by earlier
                                                        // items.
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
                                                        #endregion
                                                        #endregion
                                                    }
                    }
                    // mouseselect is set only when the drop left something selected; this method
                    // never clears it.
                    if (selectedlable.Count > 0)
                    {
                        // mouseselect is set when at least one label stays selected, including the
                        // single entry left by a Text item.
                        mouseselect = true;
                    }
                    #region DisplayHandlingForCouponsObject
                    // Recomputed after the loop, so the final button state follows the selection
                    // the whole drop left behind.
                    if (selectedlable.Count > 1 && selectedpic.Count == 0)
                    {
                        // A drop that ends with a two-label item leaves two entries, enough to
                        // turn these on if no picture is selected.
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
                        // A drop of only barcodes or images leaves selectedlable empty, because it
                        // was cleared before the loop, so it ends here.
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
                    #endregion
                }
                // Data fields dropped from listView3. drug is cleared before the loop, so this
                // block runs once per drag.
                if (drug)
                {
                    // The drug block erases and rebuilds the selection the same way as the drug3
                    // block, with the same one-pixel outline geometry.
                    for (int h = 0; h < selectedlable.Count; h++)
                    {
                        try
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.Label)selectedlable[h]).Location.X - 1, ((System.Windows.Forms.Label)selectedlable[h]).Location.Y - 1, ((System.Windows.Forms.Label)selectedlable[h]).Width + 1, ((System.Windows.Forms.Label)selectedlable[h]).Height + 1);
                        }
                        catch
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)selectedlable[h]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[h]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[h]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[h]).Height + 1);
                        }
                    }
                    // Cleared before the fields are added, so the new selection holds only items
                    // from this drop.
                    selectedlable.Clear();
                    // drug is cleared here, before any field is placed, so the flag is off even if
                    // a later step in the loop throws.
                    drug = false;
                    // val starts at zero for this drop and, unlike in the table block, carries
                    // over across the fields of the drop.
                    int val = 0;
                    // listView3 items are cast to FieldItem in both branches below. An item of
                    // another type throws an InvalidCastException that this handler does not
                    // catch.
                    for (int l = 0; l < listView3.SelectedItems.Count; l++)
                    {
                        #region instance
                        // savedes selects the layout. When true, it adds a value label bound to
                        // the field plus an optional caption. When false, it adds a value label
                        // whose text is looked up in ob1.Avfield, plus a caption.
                        if (savedes == true)
                        {
                            for (int j = 0; j < listView3.Items.Count; j++)
                            {
                                if (listView3.Items[j] == listView3.SelectedItems[l]) break;
                            }
                            k = 0;
                            doyouwanttosave = true;
                            // Value label: the item's text with "(Value)" appended, centered.
                            Label ts = new Label();
                            if (DataAccess.BaseClass.m_RToL)
                                ts.Text = listView3.SelectedItems[l].Text + "(Value)";
                            else
                                ts.Text = listView3.SelectedItems[l].Text + "(Value)";
                            // Only the labels of the savedes true branch are centered. The savedes
                            // false branch leaves alignment at the Label default.
                            ts.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                            ts.AllowDrop = true;
                            DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                            panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                            panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                            Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                            ts.BorderStyle = BorderStyle.FixedSingle;
                            // val here is this drop's running offset, so with default labels a
                            // second field lands 28 pixels below the first, as in the listBox3
                            // block.
                            ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                            // The outline is drawn from ts's default size before the label joins
                            // the panel.
                            ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                            ts.DragDrop += new DragEventHandler(Text_DragDrop);
                            ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                            ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                            ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                            ts.DragEnter += new DragEventHandler(text_DragOver);
                            ts.Click += new EventHandler(text_Click);
                            ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                            ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                            ts.BackColor = Color.White;
                            ts.AutoSize = false;
                            // The value label is added to the panel before its record is created,
                            // so X, Y, W and H below are read from the placed control.
                            DesAreaPanel.Controls.Add(ts);
                            CouponObjectData A = new CouponObjectData(ts, new CouponDataRow());
                            A.CouD.GUID = Guid.NewGuid();
                            A.CouD.Parent_GUID = designguid;
                            A.CouD.BorderBottom = 1;
                            A.CouD.BorderColor = 0;
                            A.CouD.BorderLeft = 1;
                            A.CouD.BorderRight = 1;
                            A.CouD.BorderTop = 1;
                            A.CouD.BorderWidth = 1;
                            //مقدار دهي به فيلد آبجكت كوپن
                            //فيلد انتخاب شده
                            A.CouD.FieldName = ((FieldItem)listView3.SelectedItems[l]).m_FieldName;
                            // In this branch, GUID_Value is copied as it is for every field,
                            // including Guid.Empty.
                            A.CouD.GUID_Value = ((FieldItem)listView3.SelectedItems[l]).m_ValueGUID;
                            A.CouD.ValueType = 1;
                            // Defaults for a plain field. An item with a non-empty m_ValueGUID
                            // overrides both with its own valueType and fieldType, cast to int.
                            A.CouD.Type = 3;
                            if (((FieldItem)listView3.SelectedItems[l]).m_ValueGUID != Guid.Empty)
                            {
                                // The casts store whatever numeric values the item's fieldType and
                                // valueType hold. The record's Type then follows those enums
                                // rather than the fixed codes used elsewhere in this method.
                                A.CouD.ValueType = (int)((FieldItem)listView3.SelectedItems[l]).valueType;
                                A.CouD.Type = (int)((FieldItem)listView3.SelectedItems[l]).fieldType;
                            }
                            A.CouD.FontName = "Tahoma";
                            A.CouD.FontSiza = 8;
                            A.CouD.H = ts.Size.Height; ;
                            // The value label's record has an empty StrValue, and this branch
                            // never assigns its ValueFormat, unlike the other label records in
                            // this method.
                            A.CouD.StrValue = "";
                            A.CouD.TextAlign = 4;
                            A.CouD.Children = new ArrayList();
                            A.CouD.W = ts.Size.Width;
                            A.CouD.X = ts.Location.X;
                            A.CouD.Y = ts.Location.Y;
                            Text_al.Add(A);
                            // This branch never clears selectedlable, so every field of one drop
                            // stays selected together, unlike the savedes false branch.
                            selectedlable.Add(ts);
                            k = 0;
                            doyouwanttosave = true;
                            // m_AddLabelWithValue decides whether a caption goes with the value
                            // label. Without the caption, each field adds one label and one
                            // selectedlable entry.
                            if (m_AddLabelWithValue) //اگر باید همراه با  گزينه جاری مقدار هم داشته باشیم
                            {
                                // The caption shows the item's Text without the (Value) suffix.
                                ts = new Label();
                                ts.Text = listView3.SelectedItems[l].Text;
                                ts.AllowDrop = true;
                                ts.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                                DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                ts.BorderStyle = BorderStyle.FixedSingle;
                                // The caption sits right of the value label, offset by its own
                                // width plus 5: 105 pixels at the default Label width of 100.
                                ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8 + ts.Width + 5, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                                ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                                ts.DragDrop += new DragEventHandler(Text_DragDrop);
                                ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                                ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                                ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                                ts.DragEnter += new DragEventHandler(text_DragOver);
                                ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                                ts.Click += new EventHandler(text_Click);
                                ts.BackColor = Color.White;
                                ts.AutoSize = false;
                                ts.Focus();
                                DesAreaPanel.Controls.Add(ts);
                                // Only the caption is brought to the front. The value label keeps
                                // the stacking position that Controls.Add gave it.
                                ts.BringToFront();
                                // The caption record has an empty FieldName and Type 1, as the
                                // listBox3 captions do.
                                A = new CouponObjectData(ts, new CouponDataRow());
                                A.CouD.GUID = Guid.NewGuid();
                                A.CouD.Parent_GUID = designguid;
                                A.CouD.BorderBottom = 1;
                                A.CouD.BorderColor = 0;
                                A.CouD.BorderLeft = 1;
                                A.CouD.BorderRight = 1;
                                A.CouD.BorderTop = 1;
                                A.CouD.BorderWidth = 1;
                                A.CouD.FieldName = "";
                                A.CouD.FontName = "Tahoma";
                                A.CouD.FontSiza = 8;
                                A.CouD.H = ts.Size.Height;
                                // This caption's record stores the item's text in StrValue, unlike
                                // the listBox3 captions, which store an empty string.
                                A.CouD.StrValue = listView3.SelectedItems[l].Text;
                                A.CouD.TextAlign = 4;
                                A.CouD.Children = new ArrayList();
                                A.CouD.ValueFormat = "";
                                A.CouD.ValueType = 1;
                                A.CouD.W = ts.Size.Width;
                                A.CouD.X = ts.Location.X;
                                A.CouD.Y = ts.Location.Y;
                                // The caption enters selectedlable before its record enters
                                // Text_al, the reverse of the order used for the value label.
                                selectedlable.Add(ts);
                                A.CouD.Type = 1;
                                Text_al.Add(A);
                            }
                            // ts is the caption when one was added and the value label otherwise.
                            // Both keep the default height, so the step is the same either way.
                            val += ts.Height + 5;
                            drug = false;
                            #region DisplayHandlingForSingleElement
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
                            #endregion
                        }
                        else
                        {
                            // This else is reached only when savedes is false, so the inner test
                            // always passes here.
                            if (savedes == false)
                            {
                                // This branch shows groupBox4 for each field, while the savedes
                                // true branch does not change it.
                                groupBox4.Visible = true;
                                k = 0;
                                doyouwanttosave = true;
                                // The value label is created before the search so the loop can
                                // write the matched Feldname straight into its Text.
                                Label ts = new Label();
                                // If several Avfield entries have the same Name, the last one's
                                // Feldname wins. With no match, the label text stays empty.
                                for (int i = 0; i < ob1.Avfield.Count; i++)
                                {
                                    // Name and the item's Text are compared with exact,
                                    // case-sensitive string equality. Each entry of ob1.Avfield is
                                    // cast to datafelde for the comparison.
                                    if (((datafelde)ob1.Avfield[i]).Name == listView3.SelectedItems[l].Text)
                                    {
                                        // The loop keeps going after a match, so every Avfield
                                        // entry is visited for each dropped field.
                                        ts.Text = ((datafelde)ob1.Avfield[i]).Feldname;

                                    }
                                }
                                // From here on, the value label is set up like the listBox3 value
                                // labels, without centering.
                                ts.AllowDrop = true;
                                ts.BorderStyle = BorderStyle.FixedSingle;
                                DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                // This label uses the same drop-point conversion and val offset as
                                // every other label in this method.
                                ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                                ts.DragDrop += new DragEventHandler(Text_DragDrop);
                                ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                                ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                                ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                                ts.DragEnter += new DragEventHandler(text_DragOver);
                                ts.Click += new EventHandler(text_Click);
                                ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);

                                ts.BackColor = Color.White;
                                ts.AutoSize = false;
                                // The record is created before the label joins the panel, but the
                                // label's Location and Size are already final.
                                CouponObjectData A = new CouponObjectData(ts, new CouponDataRow());
                                A.CouD.GUID = Guid.NewGuid();
                                A.CouD.Parent_GUID = designguid;
                                A.CouD.BorderBottom = 1;
                                A.CouD.BorderColor = 0;
                                A.CouD.BorderLeft = 1;
                                A.CouD.BorderRight = 1;
                                A.CouD.BorderTop = 1;
                                A.CouD.BorderWidth = 1;
                                A.CouD.FieldName = "";
                                // This is the same item as SelectedItems[l], reached through its
                                // index in Items.
                                FieldItem s = (FieldItem)listView3.Items[listView3.SelectedItems[l].Index];
                                // FieldName comes from the item reached through Items[Index]. The
                                // record therefore names the item's field, while the label shows
                                // the Feldname looked up above.
                                A.CouD.FieldName = s.m_FieldName;
                                A.CouD.FontName = "Tahoma";
                                A.CouD.FontSiza = 8;
                                A.CouD.H = ts.Size.Height;
                                // StrValue records the looked-up Feldname, while the caption below
                                // shows the list item's own text.
                                A.CouD.StrValue = ts.Text;
                                A.CouD.TextAlign = 4;
                                A.CouD.Children = new ArrayList();
                                A.CouD.ValueFormat = "";
                                A.CouD.ValueType = 1;
                                A.CouD.W = ts.Size.Width;
                                A.CouD.X = ts.Location.X;
                                A.CouD.Y = ts.Location.Y;
                                A.CouD.Type = 1;
                                // Cleared per field, so only the last field's pair stays selected
                                // after this branch.
                                selectedlable.Clear();
                                Text_al.Add(A);
                                selectedlable.Add(ts);
                                DesAreaPanel.Controls.Add(ts);
                                // Here the outline is drawn after the label is on the panel, while
                                // the savedes true branch draws it first.
                                ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                                groupBox4.Visible = true;
                                k = 0;
                                doyouwanttosave = true;
                                ts = new Label();
                                // The caption shows the list item's own Text, while the value
                                // label beside it shows the looked-up Feldname.
                                ts.Text = listView3.SelectedItems[l].Text;
                                ts.AllowDrop = true;
                                ts.BorderStyle = BorderStyle.FixedSingle;
                                DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                                panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                                panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                                Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                                // The caption's X does not depend on either label's text length,
                                // because neither label sizes itself to its text.
                                ts.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8 + ts.Width + 5, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                                ob.DrawRectangle(Pens.Black, ts.Location.X - 1, ts.Location.Y - 1, ts.Width + 1, ts.Height + 1);
                                ts.DragDrop += new DragEventHandler(Text_DragDrop);
                                ts.MouseDown += new MouseEventHandler(Text_MouseDown);
                                ts.MouseUp += new MouseEventHandler(Text_Mouseup);
                                ts.MouseMove += new MouseEventHandler(Text_MouseMove);
                                ts.DragEnter += new DragEventHandler(text_DragOver);
                                ts.Click += new EventHandler(text_Click);
                                ts.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                                ts.BackColor = Color.White;
                                ts.AutoSize = false;
                                // The caption joins the panel after its handlers are attached and
                                // before its record is built.
                                DesAreaPanel.Controls.Add(ts);
                                A = new CouponObjectData(ts, new CouponDataRow());
                                A.CouD.GUID = Guid.NewGuid();
                                A.CouD.Parent_GUID = designguid;
                                A.CouD.BorderBottom = 1;
                                A.CouD.BorderColor = 0;
                                A.CouD.BorderLeft = 1;
                                A.CouD.BorderRight = 1;
                                A.CouD.BorderTop = 1;
                                A.CouD.BorderWidth = 1;
                                A.CouD.FieldName = "";
                                A.CouD.FontName = "Tahoma";
                                A.CouD.FontSiza = 8;
                                A.CouD.H = ts.Size.Height;
                                // This caption's record keeps an empty StrValue, while the savedes
                                // true caption stores the item's text.
                                A.CouD.StrValue = "";
                                A.CouD.TextAlign = 4;
                                A.CouD.Children = new ArrayList();
                                A.CouD.ValueFormat = "";
                                A.CouD.ValueType = 1;
                                A.CouD.W = ts.Size.Width;
                                A.CouD.X = ts.Location.X;
                                A.CouD.Y = ts.Location.Y;
                                Text_al.Add(A);
                                A.CouD.Type = 1;
                                selectedlable.Add(ts);
                                // Each savedes false field takes 28 pixels of height at the
                                // default label size, the same as a savedes true field.
                                val += ts.Height + 5;
                            }
                        }
                        #endregion

                        // Runs for every dropped field, after the savedes true branch has already
                        // set the same buttons. Only the last iteration's result remains.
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
                    // After the loop, mouseselect is set whenever any field label is still
                    // selected.
                    if (selectedlable.Count > 0)
                    {
                        mouseselect = true;
                    }
                }
                // Tables dropped from listView2. The old outlines are erased here, but
                // selectedlable is cleared only inside the loop, once per table.
                if (drug1)
                {
                    // The erase loops are the same in all three blocks. A change to the outline
                    // geometry has to be made in each of them and in every DrawRectangle call that
                    // draws a black outline.
                    for (int h = 0; h < selectedlable.Count; h++)
                    {
                        try
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.Label)selectedlable[h]).Location.X - 1, ((System.Windows.Forms.Label)selectedlable[h]).Location.Y - 1, ((System.Windows.Forms.Label)selectedlable[h]).Width + 1, ((System.Windows.Forms.Label)selectedlable[h]).Height + 1);
                        }
                        catch
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)selectedlable[h]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[h]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[h]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[h]).Height + 1);
                        }
                    }
                    // Each selected listView2 item becomes one table. This block draws no outline
                    // for tables and does not set mouseselect.
                    for (int l = 0; l < listView2.SelectedItems.Count; l++)
                    {
                        // val is declared inside the loop and never advanced, so each table is
                        // placed at the drop point itself.
                        int val = 0;
                        doyouwanttosave = true;
                        // Here A is the DataGridView and B its record, as in the picture branches.
                        DataGridView A = new DataGridView();
                        // The grid is disabled while it is positioned and wired, and it is enabled
                        // again before it joins the panel.
                        A.Enabled = false;
                        DesAreaPanel.Location = new System.Drawing.Point(DesAreaPanel.Location.X, DesAreaPanel.Location.Y);
                        panel3.Location = new System.Drawing.Point(panel3.Location.X, panel3.Location.Y);
                        panel2.Location = new System.Drawing.Point(panel2.Location.X, panel2.Location.Y);
                        Fill.Location = new System.Drawing.Point(Fill.Location.X, Fill.Location.Y);
                        A.BorderStyle = BorderStyle.FixedSingle;
                        // With no val step, several tables from one drop all get the same Location
                        // and overlap on the panel.
                        A.Location = new System.Drawing.Point(e.X - ((DesAreaPanel.Location.X + panel3.Location.X + panel2.Location.X + Fill.Location.X + panel6.Location.X) + Location.X) - 8, e.Y - ((DesAreaPanel.Location.Y + panel3.Location.Y + panel2.Location.Y + Fill.Location.Y) + Location.Y) - 30 + val);
                        // Tables start at 200 x 100, and the record takes W and H from this size
                        // below.
                        A.Size = new Size(200, 100);
                        A.DragDrop += new DragEventHandler(Text_DragDrop);
                        A.DragDrop += new DragEventHandler(Text_DragDrop);
                        // Tables use their own table_ handlers for mouse input and clicks, but
                        // share Text_DragDrop, text_DragOver and T_PreviewKeyDown with labels.
                        A.MouseDown += new MouseEventHandler(table_MouseDown);
                        A.MouseUp += new MouseEventHandler(table_Mouseup);
                        A.MouseMove += new MouseEventHandler(table_MouseMove);
                        A.DragEnter += new DragEventHandler(text_DragOver);
                        A.Click += new EventHandler(table_Click);
                        A.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
                        // The grid is enabled before it is added to DesAreaPanel.
                        A.Enabled = true;
                        // Scroll bars, headers and user resizing are turned off, so the grid shows
                        // on the surface as a plain box of the recorded size.
                        A.ScrollBars = ScrollBars.None;
                        A.AllowUserToResizeColumns = false;
                        A.AllowUserToResizeRows = false;
                        A.ColumnHeadersVisible = false;
                        A.RowHeadersVisible = false;
                        // The grid is added with no columns or rows, and the table's name is kept
                        // only in the record's StrValue.
                        DesAreaPanel.Controls.Add(A);

                        // The record is built after the grid is placed, so X and Y come from the
                        // converted drop point and W and H from the 200 x 100 size.
                        DataAccess.CouponObjectData B = new DataAccess.CouponObjectData(A, new DataAccess.CouponDataRow());
                        B.CouD.GUID = Guid.NewGuid();
                        B.CouD.Parent_GUID = designguid;
                        B.CouD.BorderBottom = 1;
                        B.CouD.BorderColor = 0;
                        B.CouD.BorderLeft = 1;
                        B.CouD.BorderRight = 1;
                        B.CouD.BorderTop = 1;
                        B.CouD.BorderWidth = 1;
                        B.CouD.FieldName = "";
                        B.CouD.FontName = "Tahoma";
                        B.CouD.FontSiza = 8;
                        B.CouD.H = A.Size.Height;
                        // StrValue holds the table's display text from listView2, and FieldName
                        // stays empty.
                        B.CouD.StrValue = listView2.SelectedItems[l].Text;
                        B.CouD.TextAlign = 4;
                        B.CouD.Children = new ArrayList();
                        B.CouD.ValueFormat = "";
                        // Tables share ValueType 1 and the border settings of the label records.
                        B.CouD.ValueType = 1;
                        B.CouD.W = A.Size.Width;
                        B.CouD.X = A.Location.X;
                        B.CouD.Y = A.Location.Y;
                        // Tables are type 6 and go into Text_al and selectedlable alongside
                        // labels. This is why the outline erase loops fall back to a DataGridView
                        // cast.
                        B.CouD.Type = 6;
                        Text_al.Add(B);
                        // Because the list is cleared for each table, exactly one entry remains
                        // once at least one table has been dropped, so the check below turns all
                        // fifteen buttons off.
                        selectedlable.Clear();
                        selectedlable.Add(A);

                    }
                    // When listView2 has no selected item, selectedlable still holds the selection
                    // from before the drop, and this check uses that selection.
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
                        // Every drop of one or more tables ends in this branch.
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
    }
}
