/*
 * Drives the coupon designer and its edit boxes mostly through reflection: private fields are set
 * to stage a selection or a drag, then private handlers are invoked directly, and the resulting
 * controls and CouponDataRow values are checked. The designer is built around a disghnclass design
 * object, and one test reads the design back after the form is disposed, so saving must write into
 * the caller's instances. Mouse, key and drop events are simulated by calling handlers with
 * hand-made event args, and a ListView selection needs a window handle first. The CouponTools
 * tests send page and row settings through DataRow columns and back.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ControlLibrary;
using DataAccess;
using Xunit;

namespace Tests
{
    public class CouponDesignerTests
    {
        private class KeyBox : FloatEditBox
        {
            /// <summary>
            /// Exposes the protected OnKeyDown so a key press can be simulated without a window or
            /// focus.
            /// </summary>
            public void Press(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
        }

        /// <summary>
        /// Invokes a non-public instance method by name on the runtime type. GetMethod with no
        /// parameter types throws AmbiguousMatchException if the name is overloaded, and returns
        /// null if no method has that name, which then surfaces as a NullReferenceException;
        /// exceptions thrown inside the method arrive wrapped in TargetInvocationException.
        /// </summary>
        private static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
        }

        /// <summary>
        /// Enter evaluates the text as an arithmetic expression, writes the result back as text and
        /// raises ManualValueChanged; the counter shows the event fires once for each Enter, three
        /// times in all, including the press that clears invalid text.
        /// </summary>
        [Fact]
        public void FloatEditBoxEvaluatesTheTypedFormulaOnEnter()
        {
            KeyBox box = new KeyBox();
            box.Type_Q_P_C = "N";
            int raised = 0;
            box.ManualValueChanged += (s, e) => raised++;
            box.Text = "2*(3+4)";
            box.Press(Keys.Enter);
            Assert.Equal(14, box.GetValue());
            Assert.Equal("14", box.Text);
            // Type N rounds to 9 places.
            box.Text = "1/3";
            box.Press(Keys.Enter);
            Assert.Equal(Math.Round(1.0 / 3, 9).ToString(), box.Text);
            // Text that is neither a formula nor a number is cleared, and the change is still raised.
            box.Text = "abc";
            box.Press(Keys.Enter);
            Assert.Equal("", box.Text);
            Assert.Equal(0, box.GetValue());
            Assert.Equal(3, raised);
        }

        /// <summary>
        /// Whole numbers parse; text with a decimal point is rejected, which gives the value 0 and
        /// clears the box, so 0 comes back both for empty and for rejected input.
        /// </summary>
        [Fact]
        public void NumberEditBoxTakesOnlyWholeNumbers()
        {
            NumberEditBox box = new NumberEditBox();
            box.Text = "42";
            Assert.Equal(42, box.GetValue());
            box.Text = "12.5";
            Assert.Equal(0, box.GetValue());
            Assert.Equal("", box.Text);
        }

        /// <summary>
        /// readBacodePropFromInterface copies the designer's default barcode settings into the row,
        /// with "10001" as the value, and GetBarcodeImage renders at the row's W by H, 150 by 50. A
        /// black pixel anywhere along y = 10 shows that bars were drawn.
        /// </summary>
        [Fact]
        public void NewBarcodeGetsAnImageFromTheDesignersDefaultSettings()
        {
            using (CouponDesign form = new CouponDesign(new disghnclass()))
            {
                CouponDataRow row = new CouponDataRow { W = 150, H = 50 };
                Call(form, "readBacodePropFromInterface", row);
                Assert.Equal("10001", row.StrValue);
                Bitmap img = (Bitmap)Call(form, "GetBarcodeImage", row);
                Assert.Equal(new Size(150, 50), img.Size);
                Assert.Contains(Enumerable.Range(0, 150), x => img.GetPixel(x, 10).ToArgb() == Color.Black.ToArgb());
                // The rotation name is parsed whatever its case; a quarter turn swaps the sides.
                row.ValueFormat = "rotate90flipnone";
                Assert.Equal(new Size(50, 150), ((Image)Call(form, "GetBarcodeImage", row)).Size);
            }
        }

        [Fact]
        public void DroppingEanAddsABarcodeElement()
        {
            using (CouponDesign form = new CouponDesign(new disghnclass()))
            {
                ListBox items = (ListBox)typeof(CouponDesign).GetField("listBox3", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                // FindIndex returns -1 if no EAN entry exists, and the item access below would
                // then throw.
                int ean = items.Items.Cast<CouponDesign.FieldItem>().ToList().FindIndex(i => i.m_FieldName == "EAN");
                // The drop handler knows the EAN element by its caption.
                Assert.Equal("EAN Barcode", items.Items[ean].ToString());
                items.SetSelected(ean, true);
                // drug3 marks a drag from this list; the handler is called with null event args,
                // which this path accepts because it does not read a drop position.
                typeof(CouponDesign).GetField("drug3", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, true);
                Call(form, "panel4_DragDrop", form, null);
                // The new element is the first entry of Pic_al; its expected Type is 8, and its
                // PictureBox image must show black bars along the middle row.
                CouponObjectData added = (CouponObjectData)((System.Collections.ArrayList)typeof(CouponDesign).GetField("Pic_al", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form))[0];
                Assert.Equal(8, added.CouD.Type);
                Bitmap img = (Bitmap)((PictureBox)added.Obj).Image;
                Assert.Contains(Enumerable.Range(0, img.Width), x => img.GetPixel(x, img.Height / 2).ToArgb() == Color.Black.ToArgb());
            }
        }

        [Fact]
        public void DroppingATableRecordsTheTablePickedInTheList()
        {
            disghnclass des = new disghnclass();
            // Avgrid supplies the sub-tables listed in listView2, with "Payments" second, at index
            // 1.
            des.Avgrid = new System.Collections.ArrayList { new datasubtable { Name = "Items" }, new datasubtable { Name = "Payments" } };
            using (CouponDesign form = new CouponDesign(des))
            {
                ListView tables = (ListView)typeof(CouponDesign).GetField("listView2", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                // A ListView keeps its selection only once it has a window.
                IntPtr handle = tables.Handle;
                tables.Items[1].Selected = true;
                // drug1 marks a drag from the table list; the drop at (300, 300) adds a text
                // element whose StrValue names the selected table, read from the end of Text_al.
                typeof(CouponDesign).GetField("drug1", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, true);
                Call(form, "panel4_DragDrop", form, new DragEventArgs(null, 0, 300, 300, DragDropEffects.All, DragDropEffects.All));
                System.Collections.ArrayList added = (System.Collections.ArrayList)typeof(CouponDesign).GetField("Text_al", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Assert.Equal("Payments", ((CouponObjectData)added[added.Count - 1]).CouD.StrValue);
            }
        }

        [Fact]
        public void DeletingAColumnRowRemovesTheRowPickedInTheList()
        {
            // Three column rows under one parent; the middle one, "Name", is the one to be
            // deleted.
            CouponDataRow a = new CouponDataRow { StrValue = "Code" }, b = new CouponDataRow { StrValue = "Name" }, c = new CouponDataRow { StrValue = "Qty" };
            using (CouponDesign form = new CouponDesign(new disghnclass()))
            {
                typeof(CouponDesign).GetField("CouponD", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, new CouponDataRow { Children = new System.Collections.ArrayList { a, b, c } });
                // One list item is built per child of CouponD, in order, so list index 1 matches
                // child b.
                Call(form, "FillColumnListFromSelectedObject");
                ListView columns = (ListView)typeof(CouponDesign).GetField("ColDetailListView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                // A ListView keeps its selection only once it has a window.
                IntPtr handle = columns.Handle;
                columns.Items[1].Selected = true;
                // Deleting removes the child from CouponD.Children and its item from the list,
                // leaving a and c in order.
                Call(form, "DeleteColButton_Click", form, EventArgs.Empty);
                CouponDataRow left = (CouponDataRow)typeof(CouponDesign).GetField("CouponD", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Assert.Equal(new[] { a, c }, left.Children.Cast<CouponDataRow>());
                Assert.Equal(new[] { "Code", "Qty" }, columns.Items.Cast<ListViewItem>().Select(i => i.Text));
            }
        }

        [Fact]
        public void CornerDragResizesEverySelectedLabel()
        {
            disghnclass des = new disghnclass();
            // Two Type 1 labels, 60 by 15 and 40 by 15, are put into the design before the form is
            // built, so the form creates their Label controls in DesAreaPanel.
            des.Obdesign.AddNode(new CouponObjectData(null, new CouponDataRow { Type = 1, X = 10, Y = 20, W = 60, H = 15, StrValue = "A", FontName = "Tahoma", FontSiza = 8 }));
            des.Obdesign.AddNode(new CouponObjectData(null, new CouponDataRow { Type = 1, X = 10, Y = 50, W = 40, H = 15, StrValue = "B", FontName = "Tahoma", FontSiza = 8 }));
            using (CouponDesign form = new CouponDesign(des))
            {
                Panel area = (Panel)typeof(CouponDesign).GetField("DesAreaPanel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Label a = area.Controls.OfType<Label>().Single(l => l.Text == "A"), b = area.Controls.OfType<Label>().Single(l => l.Text == "B");
                ((System.Collections.ArrayList)typeof(CouponDesign).GetField("selectedlable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).AddRange(new[] { a, b });
                // mousedown together with the SizeNWSE cursor selects corner resizing; the
                // expected sizes add the move's (10, 5) to every selected label: 60 + 10 by 15 + 5
                // gives 70 by 20, and 40 + 10 by 15 + 5 gives 50 by 20.
                typeof(CouponDesign).GetField("mousedown", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, true);
                form.Cursor = Cursors.SizeNWSE;
                Call(form, "Text_MouseMove", a, new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0));
                Assert.Equal(new Size(70, 20), a.Size);
                Assert.Equal(new Size(50, 20), b.Size);
            }
        }

        [Fact]
        public void CtrlUpAndDownOnAPictureChangeItsStoredHeight()
        {
            using (CouponDesign form = new CouponDesign(new disghnclass()))
            {
                PictureBox pic = new PictureBox { Size = new Size(40, 30) };
                CouponDataRow row = new CouponDataRow { W = 40, H = 30 };
                // The key handler works on the PicBox and CouponD fields, so the picture and its
                // data row are injected there.
                typeof(CouponDesign).GetField("PicBox", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, pic);
                typeof(CouponDesign).GetField("CouponD", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, row);
                // The handler reads Ctrl from the keyboard state, which Mono keeps in its X11 keyboard.
                object keyboard = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                byte[] keys = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(keyboard);
                // 0x80 is the high bit that marks a key as pressed in a key-state byte; the
                // finally block clears it so Ctrl does not stay held for later tests.
                keys[(int)Keys.ControlKey] = 0x80;
                try
                {
                    // Ctrl+Up shrinks the height by one pixel, 30 to 29, and each Ctrl+Down grows
                    // it by one, so two presses take 29 to 31; the width stays 40, and the row's W
                    // and H follow the control.
                    Call(form, "p_PreviewKeyDown", pic, new PreviewKeyDownEventArgs(Keys.Up | Keys.Control));
                    Assert.Equal(new Size(40, 29), pic.Size);
                    Assert.Equal(new[] { 40, 29 }, new[] { row.W, row.H });
                    Call(form, "p_PreviewKeyDown", pic, new PreviewKeyDownEventArgs(Keys.Down | Keys.Control));
                    Call(form, "p_PreviewKeyDown", pic, new PreviewKeyDownEventArgs(Keys.Down | Keys.Control));
                    Assert.Equal(new Size(40, 31), pic.Size);
                    Assert.Equal(new[] { 40, 31 }, new[] { row.W, row.H });
                }
                finally
                {
                    keys[(int)Keys.ControlKey] = 0;
                }
            }
        }

        [Fact]
        public void RemovingSpacingFromAPictureAnchorAlsoMovesTheSelectedLabelsAndTables()
        {
            using (CouponDesign form = new CouponDesign(new disghnclass()))
            {
                PictureBox pic = new PictureBox { Location = new Point(10, 20), Size = new Size(40, 30) };
                Label label = new Label { Location = new Point(100, 80), Size = new Size(50, 15) };
                DataGridView table = new DataGridView { Location = new Point(200, 150), Size = new Size(60, 40) };
                // selectedfirst is the anchor, the picture at (10, 20) sized 40 by 30; the
                // selected-label list holds the DataGridView as well as the label.
                typeof(CouponDesign).GetField("selectedfirst", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, pic);
                ((System.Collections.ArrayList)typeof(CouponDesign).GetField("selectedpic", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Add(pic);
                ((System.Collections.ArrayList)typeof(CouponDesign).GetField("selectedlable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).AddRange(new Control[] { label, table });
                // Horizontal removal lines the other controls up to the right of the anchor with
                // no gaps, on its top edge: the label goes to x = 10 + 40 = 50 and the table to x
                // = 50 + 50 = 100, both at y = 20. Vertical removal then stacks them under the
                // anchor at x = 10: the label at y = 20 + 30 = 50 and the table at 50 + 15 = 65.
                // The anchor itself does not move.
                Call(form, "removehorizspacing_Click", form, EventArgs.Empty);
                Assert.Equal(new Point(10, 20), pic.Location);
                Assert.Equal(new Point(50, 20), label.Location);
                Assert.Equal(new Point(100, 20), table.Location);
                Call(form, "removevirticalspacing_Click", form, EventArgs.Empty);
                Assert.Equal(new Point(10, 20), pic.Location);
                Assert.Equal(new Point(10, 50), label.Location);
                Assert.Equal(new Point(10, 65), table.Location);
            }
        }

        [Fact]
        public void OkOnAReopenedDesignWritesTheLabelsBackIntoIt()
        {
            disghnclass des = new disghnclass();
            // A label row in an existing design; the new form creates one Label for it, at index 0
            // of DesAreaPanel.
            CouponDataRow row = new CouponDataRow { Type = 1, X = 10, Y = 20, W = 60, H = 15, StrValue = "Total", FontName = "Tahoma", FontSiza = 8, BackColor = Color.White.ToArgb() };
            des.Obdesign.AddNode(new CouponObjectData(null, row));
            using (CouponDesign form = new CouponDesign(des))
            {
                Panel area = (Panel)typeof(CouponDesign).GetField("DesAreaPanel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Label label = (Label)area.Controls[0];
                Assert.Equal("Total", label.Text);
                label.Location = new Point(30, 40);
                label.Text = "Sum";
                // savea_Click writes the label's new position and text into the design's own
                // CouponDataRow, which is read after the form has been disposed.
                Call(form, "savea_Click", form, EventArgs.Empty);
            }
            CouponDataRow saved = des.Obdesign[0].CouD;
            Assert.Equal(new Point(30, 40), new Point(saved.X, saved.Y));
            Assert.Equal("Sum", saved.StrValue);
            // The page size goes back through the whole millimetres shown: 800 px is 203 mm, 799 px.
            Assert.Equal(799, des.Pagewidth);
            Assert.Equal(598, des.Pagehieght);
        }

        [Fact]
        public void ColumnDialogWritesItsEditsIntoTheCallersRowOnlyOnOk()
        {
            // Both dialogs get the caller's row; the first is cancelled and the second accepted.
            CouponDataRow row = new CouponDataRow { W = 80, ValueFormat = "0.00" };
            using (Col_properties_Click f = new Col_properties_Click(row))
            {
                // Top_border_Click turns on the top border in the dialog; cancelling with button2
                // leaves DialogResult not OK and the row's BorderTop at 0, so edits reach the row
                // only on OK.
                Call(f, "Top_border_Click", f, EventArgs.Empty);
                Call(f, "button2_Click", f, EventArgs.Empty);
                Assert.NotEqual(DialogResult.OK, f.DialogResult);
                Assert.Equal(0, row.BorderTop);
            }
            using (Col_properties_Click f = new Col_properties_Click(row))
            {
                Call(f, "Top_border_Click", f, EventArgs.Empty);
                // button1 accepts: DialogResult becomes OK, m_DataRow is the instance that was
                // passed in, BorderTop becomes 1 and ValueType is expected to be 3 for this row.
                Call(f, "button1_Click", f, EventArgs.Empty);
                Assert.Equal(DialogResult.OK, f.DialogResult);
                Assert.Same(row, f.m_DataRow);
                Assert.Equal(1, row.BorderTop);
                Assert.Equal(3, row.ValueType);
            }
        }

        [Fact]
        public void PageSetupOfABillStyleRoundTripsThroughADataRow()
        {
            DataTable t = new DataTable();
            foreach (string c in new[] { "TopMargin", "BottomMargin", "LeftMargin", "RightMargin", "PageOriantation", "PaperKind", "CustomPageHeight", "CustomPageWidth", "Continuous" })
                t.Columns.Add(c, typeof(int));
            DataRow r = t.NewRow();
            CouponTools.BillPrintStyle style = new CouponTools.BillPrintStyle();
            style.m_PageSetup.TopMargin = 10;
            style.m_PageSetup.Continuous = 1;
            // SetToDataRow fills the row passed by ref and returns true; reading it into a fresh
            // PageSetup gives back the two values that were set, TopMargin 10 and Continuous 1,
            // plus the defaults of the rest: BottomMargin 25, PaperKind 9 and CustomPageWidth
            // 1900.
            Assert.True(style.m_PageSetup.SetToDataRow(ref r));
            CouponTools.PageSetup read = new CouponTools.PageSetup();
            Assert.True(read.getFromDataRow(r));
            Assert.Equal(new[] { 10, 25, 9, 1900, 1 }, new[] { read.TopMargin, read.BottomMargin, read.PaperKind, read.CustomPageWidth, read.Continuous });
        }

        [Fact]
        public void RowOptionsKeepTheirFontFamilyWhenTheRowHasNoneAndNeedADoubleFontSize()
        {
            DataTable t = new DataTable();
            t.Columns.Add("RowHeight", typeof(int));
            t.Columns.Add("FontFamily", typeof(string));
            t.Columns.Add("FontSize", typeof(double));
            t.Columns.Add("FontStyle", typeof(int));
            t.Columns.Add("Printer", typeof(string));
            t.Columns.Add("VirticalLines", typeof(int));
            t.Columns.Add("HorizintalLines", typeof(int));
            DataRow r = t.NewRow();
            new CouponTools.RowOptionsSetup { RowHeight = 12, FontSize = 11, Printer = "P1" }.SetToDataRow(ref r);
            // With FontFamily set to DBNull, the reader keeps its own "Tahoma" instead of clearing
            // it, while the other fields come from the row.
            r["FontFamily"] = DBNull.Value;
            CouponTools.RowOptionsSetup read = new CouponTools.RowOptionsSetup { FontFamily = "Tahoma" };
            read.getFromDataRow(r);
            Assert.Equal("Tahoma", read.FontFamily);
            Assert.Equal(12, read.RowHeight);
            Assert.Equal(11.0, read.FontSize);
            Assert.Equal("P1", read.Printer);

            // The cloned table has no rows, so FontSize's type can still be changed to int; the
            // value written is then stored as an int, and getFromDataRow is expected to throw
            // InvalidCastException, which fits reading FontSize by unboxing it as a double.
            DataTable ints = t.Clone();
            ints.Columns["FontSize"].DataType = typeof(int);
            DataRow ri = ints.NewRow();
            read.SetToDataRow(ref ri);
            Assert.Throws<InvalidCastException>(() => read.getFromDataRow(ri));
        }
    }
}
