/*
 * Exercises the shared form, string and attendance controls through their public members and,
 * where needed, through small subclasses that raise protected events or read protected state.
 * TermsForm, Sheet and Dialog each expose one protected hook; the tests build controls without
 * showing them, drive that hook and check the visible result. The terms test sets the static term
 * table in CashingData and clears it in finally, so later tests see no replacements. The
 * attendance tests first call LoadOptionsFromMonthCard, which sizes the day rows and the cell
 * array that shifts, states and drawing then work on.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Business;
using ControlLibrary;
using DataAccess;
using Xunit;

namespace Tests
{
    public class ControlLibraryBaseTests
    {
        /// <summary>
        /// Holds one of each control kind that term replacement is checked against, including a
        /// label nested inside a panel to cover child controls; every caption contains the old term
        /// "Customer".
        /// </summary>
        class TermsForm : BaseForm
        {
            public Label label = new Label();
            public TextBox textBox = new TextBox();
            public ComboBox combo = new ComboBox();
            public CheckedListBox checkedList = new CheckedListBox();
            public Panel panel = new Panel();
            public Label inner = new Label();

            public TermsForm()
            {
                label.Text = "Customer name";
                textBox.Text = "Customer";
                combo.Items.Add("Customer");
                checkedList.Items.Add("Customer");
                inner.Text = "Customer";
                panel.Controls.Add(inner);
                Controls.AddRange(new Control[] { label, textBox, combo, checkedList, panel });
            }
            /// <summary>
            /// Load and Shown are protected; these wrappers let a test run the form's load and show
            /// handling without a message loop.
            /// </summary>
            public void RaiseLoad() { OnLoad(EventArgs.Empty); }
            public void RaiseShown() { OnShown(EventArgs.Empty); }
        }

        class Sheet : AttendanceResultSheet
        {
            /// <summary>
            /// Sends a right mouse-down at the point and reports which cell the context menu was
            /// opened for.
            /// </summary>
            public int RightClick(Point p)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Right, 1, p.X, p.Y, 0));
                // Gives -1 whenever the chosen menu is not the cell menu, so a click outside the
                // cells can be told apart from a click on cell 0.
                return menuType == MenuType.CellMenu ? cellUnderMenu : -1;
            }
        }

        class Dialog : BaseForm
        {
            /// <summary>
            /// Dispose(false) is the path a finalizer takes; the test calls it directly on a live
            /// form.
            /// </summary>
            public void Finalized() { Dispose(false); }
        }

        /// <summary>
        /// One-row term table that maps the word in OldTerm to the word in NewTerm, the shape
        /// ReplaceTerms reads from CashingData.m_Terms.
        /// </summary>
        static DataTable Terms()
        {
            DataTable t = new DataTable();
            t.Columns.Add("OldTerm");
            t.Columns.Add("NewTerm");
            t.Rows.Add("Customer", "Client");
            return t;
        }

        /// <summary>
        /// Disposing through the finalizer path must not detach the dialog from its owner: the test
        /// expects the owner and its OwnedForms to be unchanged afterwards.
        /// </summary>
        [Fact]
        public void FinalizingAWindowLeavesTheOtherWindowsAlone()
        {
            using (Form owner = new Form())
            using (Dialog dialog = new Dialog())
            {
                dialog.Owner = owner;
                dialog.Finalized();
                Assert.Same(owner, dialog.Owner);
                Assert.Contains(dialog, owner.OwnedForms);
            }
            // A closed dialog's message box no longer points at it, so finalizing the box leaves it alone.
            using (Dialog closed = new Dialog())
            using (Form box = new Form())
            {
                // The box is attached and the dialog closed from inside Shown, so ShowDialog
                // returns only after the close completes and the box's Owner can then be checked.
                closed.Shown += (s, e) => { box.Owner = closed; closed.Close(); };
                closed.ShowDialog();
                Assert.Null(box.Owner);
            }
        }

        /// <summary>
        /// With no search engine set, the grid is expected to have exactly the Name, GUID and Code
        /// columns in that order; the grid is private and is read by reflection.
        /// </summary>
        [Fact]
        public void SearchResultFormWithoutAnEngineGetsTheNameGuidAndCodeColumns()
        {
            using (SearchResultForm form = new SearchResultForm())
            {
                DataGridView grid = (DataGridView)typeof(SearchResultForm).GetField("m_gridView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
                Assert.Equal(new[] { "Name", "GUID", "Code" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
            }
        }

        [Fact]
        public void SearchResultsFilledFromADataSetShowEachFieldInItsColumnAndReturnThePickedRow()
        {
            DataTable t = new DataTable("Material");
            t.Columns.Add("GUID", typeof(Guid));
            t.Columns.Add("Code");
            t.Columns.Add("Name");
            t.Columns.Add("LatinName");
            t.Columns.Add("Qty");
            t.Rows.Add(Guid.NewGuid(), "M1", "Tea", "", "5");
            DataRow picked = t.Rows.Add(Guid.NewGuid(), "M2", "Rice", "", "7");
            DataSet ds = new DataSet();
            ds.Tables.Add(t);
            using (SearchResultForm form = new SearchResultForm())
            {
                // The engine is injected before InitializeTable runs, and the grid is filled only
                // afterwards, so the columns already exist when prepareDatagrid copies each field
                // of the data set into them.
                System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                typeof(SearchResultForm).GetField("m_SearchEngine", flags).SetValue(form, new SearchEngine("Material", "Code;Name;Qty", "", ""));
                typeof(SearchResultForm).GetMethod("InitializeTable", flags).Invoke(form, null);
                form.prepareDatagrid(ds);
                DataGridView grid = (DataGridView)typeof(SearchResultForm).GetField("m_gridView", flags).GetValue(form);
                // Qty is one of the engine's listed fields, so its value lands in a column of that
                // name; grid row 1 holds the second material, M2.
                Assert.Equal("7", grid["Qty", 1].Value);
                grid.ClearSelection();
                grid.Rows[1].Selected = true;
                // OnOk reads the selected grid row; the result entry keeps a reference to the
                // source DataRow itself, which is why Assert.Same is used.
                typeof(SearchResultForm).GetMethod("OnOk", flags).Invoke(form, null);
                Assert.Same(picked, form.m_SearchResult[0].m_DataRow);
            }
        }

        /// <summary>
        /// An unknown key yields an empty string, not null and not an exception.
        /// </summary>
        [Fact]
        public void StringTableGivesTheTextOfAKeyAndEmptyForAnUnknownOne()
        {
            Assert.Equal("Sum", ResourceTools.GetString("sum"));
            Assert.Equal("Bottom right", ResourceTools.GetString("BottomRight"));
            Assert.Equal("", ResourceTools.GetString("NoSuchKey"));
        }

        /// <summary>
        /// GetChangedString on a CALCULATED entry returns the part between the two colons:
        /// "CALCULATED:Total:x" gives "Total".
        /// </summary>
        [Fact]
        public void BaseFormGetStringAndCalculatedNames()
        {
            Assert.Equal("Point of Sale", BaseForm.GetString("Application"));
            Assert.Equal("Total", BaseForm.GetChangedString("CALCULATED:Total:x"));
        }

        [Fact]
        public void TermsRenameCaptionsButNotTextBoxes()
        {
            // With no term table loaded, the text passes through unchanged.
            Assert.Equal("Customer name", ResourceTools.ReplaceTerms("Customer name"));
            CashingData.m_Terms = Terms();
            // The term table is static, so it is reset in finally even when an assertion fails;
            // otherwise later tests would still see "Client" substitutions.
            try
            {
                Assert.Equal("Client list", ResourceTools.ReplaceTerms("Customer list"));
                using (TermsForm f = new TermsForm())
                {
                    // Load replaces the term inside longer captions ("Customer name" becomes
                    // "Client name"), in combo and checked-list items and in the label nested
                    // inside the panel, while the text box keeps its contents.
                    f.RaiseLoad();
                    Assert.Equal("Client name", f.label.Text);
                    Assert.Equal("Customer", f.textBox.Text);
                    Assert.Equal("Client", f.combo.Items[0]);
                    Assert.Equal("Client", f.checkedList.Items[0]);
                    Assert.Equal("Client", f.inner.Text);
                }
            }
            finally
            {
                CashingData.m_Terms = null;
            }
        }

        /// <summary>
        /// Shown puts the form in the middle of its owner: x = 100 + (800 - 300) / 2 = 350 and y =
        /// 50 + (600 - 200) / 2 = 250. A form named "Info" stays where it was.
        /// </summary>
        [Fact]
        public void FormIsCentredOnItsOwnerUnlessNamedInfo()
        {
            using (Form owner = new Form())
            using (TermsForm f = new TermsForm())
            {
                owner.SetBounds(100, 50, 800, 600);
                f.Owner = owner;
                f.Size = new Size(300, 200);
                f.Location = new Point(0, 0);
                f.RaiseShown();
                Assert.Equal(new Point(350, 250), f.Location);
                f.Name = "Info";
                f.Location = new Point(0, 0);
                f.RaiseShown();
                Assert.Equal(new Point(0, 0), f.Location);
            }
        }

        [Fact]
        public void MonthGridHasADayRowEachDayAndANightShiftRunsIntoTheNextDayCutAtTheEnd()
        {
            using (AttendanceResultSheet s = new AttendanceResultSheet())
            {
                // A 30-day span; the empty month card yields one day row per day and 24 * 12 = 288
                // five-minute cells per day, 8640 cells in all.
                s.StartDate = new DateTime(2024, 3, 1);
                s.EndDate = new DateTime(2024, 3, 30);
                s.LoadOptionsFromMonthCard(Guid.Empty);
                Assert.Equal(7, s.FirstDay);
                Assert.Equal(30, s.data.m_Row.Length);
                Assert.Equal(30 * 24 * 12, s.data.cells.Length);
                DataTable shifts = new DataTable();
                shifts.Columns.Add("Date", typeof(DateTime));
                shifts.Columns.Add("StartTime", typeof(DateTime));
                shifts.Columns.Add("EndTime", typeof(DateTime));
                shifts.Columns.Add("Flag", typeof(long));
                // Two night shifts from 22:00 to 06:00, one on the first day of the span and one
                // on the last; StartTime and EndTime carry the time of day on a fixed date.
                shifts.Rows.Add(new DateTime(2024, 3, 1), new DateTime(1900, 1, 1, 22, 0, 0), new DateTime(1900, 1, 1, 6, 0, 0), 4L);
                shifts.Rows.Add(new DateTime(2024, 3, 30), new DateTime(1900, 1, 1, 22, 0, 0), new DateTime(1900, 1, 1, 6, 0, 0), 4L);
                // Cell 300 is day 1 at 01:00 and already carries flag 1; loading the shifts ORs
                // the shift flag in instead of overwriting it, so 1 | 4 = 5.
                s.data.cells[300].Flage = 1;
                s.LoadShiftSchedule(Guid.Empty, shifts, s.StartDate, new DateTime(2024, 3, 31));
                // Day 0 cell 263 is 21:55 and stays clear, while 264 is 22:00 and gets the flag.
                // The shift runs into day 1 through cell 359 (288 + 71, 05:55) and stops before
                // 360 (06:00). The last day's shift would run past the end, so it is cut at 8639,
                // the final cell.
                Assert.Equal(0, s.data.cells[263].Flage);
                Assert.Equal(4, s.data.cells[264].Flage);
                Assert.Equal(5, s.data.cells[300].Flage);
                Assert.Equal(4, s.data.cells[359].Flage);
                Assert.Equal(0, s.data.cells[360].Flage);
                Assert.Equal(4, s.data.cells[8639].Flage);
            }
        }

        [Fact]
        public void RepeatedStateRunsThroughItsLastDay()
        {
            using (AttendanceResultSheet s = new AttendanceResultSheet())
            {
                s.StartDate = new DateTime(2024, 3, 1);
                s.EndDate = new DateTime(2024, 3, 30);
                s.LoadOptionsFromMonthCard(Guid.Empty);
                DataTable states = new DataTable();
                foreach (string c in new[] { "StartDate", "EndDate", "StartTime", "EndTime" })
                    states.Columns.Add(c, typeof(DateTime));
                states.Columns.Add("Type", typeof(int));
                states.Columns.Add("InSpecificDays", typeof(bool));
                states.Columns.Add("Flag", typeof(long));
                states.Columns.Add("TimestateName", typeof(string));
                // A state from the 4th to the 6th day, 08:00 to 10:00, not limited to specific
                // days. Loading is expected to add one row to at per day, three in all, and the
                // last row's InInt is day index 5 at 08:00: (5 * 24 + 8) * 12 = 1536 cells.
                states.Rows.Add(new DateTime(2024, 3, 4), new DateTime(2024, 3, 6), new DateTime(1900, 1, 1, 8, 0, 0), new DateTime(1900, 1, 1, 10, 0, 0), 2, false, 32L, "Course");
                DataTable at = new DataTable();
                at.Columns.Add("InDateTime", typeof(DateTime));
                at.Columns.Add("OutDateTime", typeof(DateTime));
                at.Columns.Add("InInt", typeof(int));
                at.Columns.Add("OutInt", typeof(int));
                at.Columns.Add("Flag", typeof(long));
                at.Columns.Add("FindIn", typeof(bool));
                at.Columns.Add("FindOut", typeof(bool));
                at.Columns.Add("Name", typeof(string));
                at.Columns.Add("Type", typeof(int));
                s.LoadRepeatedManualStateOfEmployee(Guid.Empty, states, ref at, s.StartDate, s.EndDate);
                Assert.Equal(3, at.Rows.Count);
                Assert.Equal((5 * 24 + 8) * 12, at.Rows[2]["InInt"]);
            }
        }

        [Fact]
        public void CalendarDrawsEachCellInItsStateColourAndFindsTheCellUnderTheMouse()
        {
            using (Sheet s = new Sheet())
            {
                // 24 pixels to the left of the cells plus 2 pixels for each of a day's 288 cells,
                // so each day row fits on one line.
                s.Size = new Size(24 + 288 * 2, 300);
                s.StartDate = new DateTime(2024, 3, 1);
                s.EndDate = new DateTime(2024, 3, 3);
                s.LoadOptionsFromMonthCard(Guid.Empty);
                s.m_TimeStates = new AttendanceBusiness.TimeStateCollection();
                // A state drawn in alpha 255 and red 200 with no green or blue, matched to flag 4;
                // cell 300 is row 1's 12th cell and carries 4 | 8, yet it is still expected to
                // show this state's colour.
                s.m_TimeStates.Add(new AttendanceBusiness.TimeState { FlagValue = 4, AColor = 255, RColor = 200 });
                s.data.m_Row[1].m_OnDay = true;
                s.data.cells[300].Flage = 4 | 8;
                using (Bitmap b = new Bitmap(s.Width, s.Height))
                {
                    s.DrawToBitmap(b, new Rectangle(0, 0, s.Width, s.Height));
                    // Row 1 starts 16 + 18 pixels down; cell 300 is its 12th, 2 pixels a cell.
                    Assert.Equal(Color.FromArgb(255, 200, 0, 0).ToArgb(), b.GetPixel(24 + 12 * 2 + 1, 43).ToArgb());
                    // Cell 72 of row 1 is unflagged; row 1 is marked m_OnDay and is drawn in the
                    // Window colour, while row 2, 18 pixels lower, is not and is drawn in the
                    // Control colour.
                    Assert.Equal(SystemColors.Window.ToArgb(), b.GetPixel(24 + 72 * 2 + 1, 43).ToArgb());
                    Assert.Equal(SystemColors.Control.ToArgb(), b.GetPixel(24 + 72 * 2 + 1, 43 + 18).ToArgb());
                }
                // The point inside cell 12 of row 1 maps back to 288 + 12 = 300; (5, 5) lies above
                // and to the left of the cells and gives -1.
                Assert.Equal(300, s.RightClick(new Point(24 + 12 * 2 + 1, 43)));
                Assert.Equal(-1, s.RightClick(new Point(5, 5)));
            }
        }

        [Fact]
        public void ParamValuesRoundToTheStepInTheChosenDirection()
        {
            using (AttendanceResultSheet s = new AttendanceResultSheet())
            {
                AttendanceBusiness.Param p = new AttendanceBusiness.Param();
                // Around15 uses steps of 15: 47 stays 47 with Non, goes to the nearest step, 45,
                // with around, up to 60 with Max and down to 45 with Min. A value already on a
                // step, such as 45, is left unchanged by Max.
                p.m_Around = AttendanceParamData.Around.Arround15;
                p.Result_Value = 47;
                p.m_AroundType = AttendanceParamData.AroundType.Non;
                Assert.Equal(47, s.AroundedParamValue(p));
                p.m_AroundType = AttendanceParamData.AroundType.around;
                Assert.Equal(45, s.AroundedParamValue(p));
                p.m_AroundType = AttendanceParamData.AroundType.Max;
                Assert.Equal(60, s.AroundedParamValue(p));
                p.m_AroundType = AttendanceParamData.AroundType.Min;
                Assert.Equal(45, s.AroundedParamValue(p));
                p.Result_Value = 45;
                p.m_AroundType = AttendanceParamData.AroundType.Max;
                Assert.Equal(45, s.AroundedParamValue(p));
                // Daily rounding rounds each day: 7 and 7 to the nearest 5 give 10, not 15.
                p.m_Around = AttendanceParamData.Around.Arround5;
                p.m_AroundType = AttendanceParamData.AroundType.around;
                p.RowResult_Value = new double[] { 7, 7 };
                Assert.Equal(10, s.AroundedParamValue_Daily(p));
            }
        }
    }
}
