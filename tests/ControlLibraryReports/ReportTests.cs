/*
 * Checks the report layer: field lookup, the ReportPreview built from a template and a result
 * table, condition text, filtering and sorting in BaseReport, hour formatting, the search edits
 * and search engine, and the report dialogs. Report output is compared through a tab-separated
 * export written to a temporary file, so each assertion sees the printed bands line by line. Tests
 * that change the static right-to-left flag or the thread culture save it first and restore it in
 * finally. Where a step would reach the database, the test only expects it to throw.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ControlLibrary;
using DataAccess.RT;
using DevExpress.XtraPrinting;
using Xunit;

namespace Tests
{
    public class ReportTests
    {
        /// <summary>
        /// Three employees; Hours are "hh:mm" strings rather than numbers, so totals of that column
        /// have to be added as hours. The row order B, A, A is sorted neither by department nor by
        /// salary.
        /// </summary>
        static DataTable Detail()
        {
            DataTable t = new DataTable();
            t.Columns.Add("Dept", typeof(string));
            t.Columns.Add("Name", typeof(string));
            t.Columns.Add("Salary", typeof(double));
            t.Columns.Add("Hours", typeof(string));
            t.Rows.Add("B", "Omar", 5.0, "02:45");
            t.Rows.Add("A", "Sami", 10.25, "01:30");
            t.Rows.Add("A", "Lina", 2.25, "00:15");
            return t;
        }

        /// <summary>
        /// An empty table with the shown fields' columns, passed to the preview as its second
        /// table.
        /// </summary>
        static DataTable Footer()
        {
            DataTable f = new DataTable();
            f.Columns.Add("Name", typeof(string));
            f.Columns.Add("Salary", typeof(double));
            f.Columns.Add("Hours", typeof(string));
            return f;
        }

        static DataSet Data()
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(Detail());
            ds.Tables.Add(Footer());
            return ds;
        }

        static Field NewField(string name, string caption, Type type)
        {
            Field f = new Field();
            f.m_FieldName = name;
            f.m_FieldCaption = caption;
            f.m_Type = type;
            return f;
        }

        /// <summary>
        /// m_AutoSummary is on, and the exports below show it as a totals row.
        /// </summary>
        static ReportTemplate Template()
        {
            ReportTemplate t = new ReportTemplate();
            t.m_FildList.Add(NewField("Name", "Employee", typeof(string)));
            t.m_FildList.Add(NewField("Salary", "Salary", typeof(double)));
            t.m_FildList.Add(NewField("Hours", "Hours", typeof(string)));
            t.m_AutoSummary = true;
            return t;
        }

        /// <summary>
        /// Exports with a tab separator in UTF-8, reads the lines back and then deletes the
        /// temporary file.
        /// </summary>
        static string[] Csv(ReportPreview report)
        {
            string path = Path.GetTempFileName();
            report.ExportToCsv(path, new CsvExportOptions("\t", Encoding.UTF8));
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            File.Delete(path);
            return lines;
        }

        [Fact]
        public void FieldListFindsTheFirstFieldOfAName()
        {
            FieldList list = new FieldList();
            list.Add(NewField("Name", "a", typeof(string)));
            list.Add(NewField("Salary", "b", typeof(double)));
            list.Add(NewField("Name", "c", typeof(string)));
            // The first field of a name wins, so index 0 is returned even though index 2 has the
            // same name; matching is case-sensitive, so "name" gives -1.
            Assert.Equal(0, list.GetFielIndex("Name"));
            Assert.Equal(1, list.GetFielIndex("Salary"));
            Assert.Equal(-1, list.GetFielIndex("name"));
        }

        [Fact]
        public void PreviewBuildsBandsFromTheTemplateAndExportsThemAsTabSeparatedText()
        {
            DataSet ds = Data();
            ds.Tables[0].DefaultView.Sort = "Salary DESC";
            // With all five trailing flags true, the preview is expected to build page header,
            // report header, detail, report footer and page footer bands, in that order.
            ReportPreview report = new ReportPreview(new BaseReport2(), ds.Tables[0], ds.Tables[1], Template(), new ArrayList(), true, true, true, true, true);
            Assert.Equal(new[] { "PageHeaderBand", "ReportHeaderBand", "DetailBand", "ReportFooterBand", "PageFooterBand" },
                report.Bands.Select(b => b.GetType().Name).ToArray());
            string[] lines = Csv(report);
            // N is the serial column, printed first in left-to-right layout.
            Assert.Equal("N\tEmployee\tSalary\tHours", lines[0]);
            // Serial numbers follow the sorted view.
            Assert.Equal("1\tSami\t10.25\t01:30", lines[1]);
            Assert.Equal("2\tOmar\t5\t02:45", lines[2]);
            // Lina is last at 2.25, and the totals row follows: 10.25 + 5 + 2.25 = 17.50 and 02:45
            // + 01:30 + 00:15 = 04:30; a detail value prints as 5, while a total always shows two
            // decimals.
            Assert.Equal("3\tLina\t2.25\t00:15", lines[3]);
            // The totals row: doubles with two decimals, hour strings added up as hours.
            Assert.EndsWith("\t17.50\t04:30", lines[4]);
        }

        [Fact]
        public void PreviewOfAResultTableShowsTheRowsOfItsFilterAndSort()
        {
            DataTable t = Detail();
            // Only rows that pass the view's filter are printed and numbered: Salary > 3 keeps
            // Sami and Omar, which gives four lines (header, two rows and totals). The totals
            // cover the filtered rows only: 10.25 + 5 = 15.25 and 01:30 + 02:45 = 04:15.
            t.DefaultView.RowFilter = "Salary > 3";
            t.DefaultView.Sort = "Salary DESC";
            string[] lines = Csv(new ReportPreview(new BaseReport2(), t, Footer(), Template(), new ArrayList(), true, true, true, true, true));
            Assert.Equal(new[] { "1\tSami\t10.25\t01:30", "2\tOmar\t5\t02:45" }, lines.Skip(1).Take(2).ToArray());
            Assert.Equal(4, lines.Length);
            Assert.EndsWith("\t15.25\t04:15", lines[3]);
        }

        [Fact]
        public void RightToLeftReportsReverseTheColumnsAndPutTheSerialLast()
        {
            bool rtl = DataAccess.BaseClass.m_RToL;
            // m_RToL is a static flag shared by all reports; it is saved here and restored in
            // finally so other tests keep their direction.
            DataAccess.BaseClass.m_RToL = true;
            try
            {
                // This constructor takes the whole data set; with right-to-left on, the exported
                // header runs from the last field to the first and ends with N.
                ReportPreview report = new ReportPreview(new BaseReport2(), Data(), Template(), new ArrayList());
                Assert.Equal("Hours\tSalary\tEmployee\tN", Csv(report)[0]);
            }
            finally
            {
                DataAccess.BaseClass.m_RToL = rtl;
            }
        }

        [Fact]
        public void GroupedReportsTotalEachGroupInItsFooter()
        {
            ReportTemplate template = Template();
            // Groups by Dept, whose caption "Department" comes from the options' field list, not
            // from the template.
            template.m_GroupingList[0].m_FieldName = "Dept";
            BaseReport2 options = new BaseReport2();
            options.m_FieldList.Add(NewField("Dept", "Department", typeof(string)));
            DataSet ds = Data();
            bool rtl = DataAccess.BaseClass.m_RToL;
            // Left-to-right is set explicitly, so the column order in the expected lines holds
            // whatever the static flag was before.
            DataAccess.BaseClass.m_RToL = false;
            try
            {
                string[] lines = Csv(new ReportPreview(options, ds.Tables[0], ds.Tables[1], template, new ArrayList(), true, true, true, true, true));
                // Group A comes first even though a B row is first in the table; inside a group
                // the rows keep table order, Sami then Lina, and carry no serial number. Each
                // group prints its key line, the column header, its rows and a footer: A totals
                // 10.25 + 2.25 = 12.50 and 01:30 + 00:15 = 01:45, B totals 5.00 and 02:45.
                Assert.Equal(new[] { "Department\tA", "Employee\tSalary\tHours", "Sami\t10.25\t01:30", "Lina\t2.25\t00:15" }, lines.Take(4).ToArray());
                Assert.EndsWith("\t12.50\t01:45", lines[4]);
                Assert.Equal(new[] { "Department\tB", "Employee\tSalary\tHours", "Omar\t5\t02:45" }, lines.Skip(5).Take(3).ToArray());
                Assert.EndsWith("\t5.00\t02:45", lines[8]);
            }
            finally
            {
                DataAccess.BaseClass.m_RToL = rtl;
            }
        }

        [Fact]
        public void CustomPageWithoutHeightFitsAllRows()
        {
            ReportTemplate template = Template();
            // A custom paper with a width but no height: PageWidth takes 500, and PageHeight grows
            // with the rows. The expected heights add the margins, 20 + 30 = 50, to multiples of
            // 28: three rows give 4 * 28 + 50 = 162, and no rows give 2 * 28 + 50 = 106.
            template.m_PaperKind = (int)PaperKind.Custom;
            template.m_CustomePageWidth = 500;
            template.m_RecHeight = 10;
            template.m_TopMergin = 20;
            template.m_BottomMergin = 30;
            ReportPreview report = new ReportPreview(new BaseReport2(), Data(), template, new ArrayList());
            Assert.Equal(500, report.PageWidth);
            Assert.Equal(4 * 28 + 50, report.PageHeight);
            DataSet empty = Data();
            empty.Tables[0].Rows.Clear();
            Assert.Equal(2 * 28 + 50, new ReportPreview(new BaseReport2(), empty, template, new ArrayList()).PageHeight);
        }

        [Fact]
        public void ConditionTextIsTheRowFilterWrittenTheSameInEveryCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma and puts the day first; the condition text is
            // expected in the invariant form a DataView RowFilter parses, with 2.5 written with a
            // point and dates as #MM/dd/yyyy HH:mm:ss#.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Condition between = new Condition { m_Operator = Condition.Operators.Between, m_Value = 2.5, m_Value2 = 10.0, m_FielterField = "Salary" };
                Assert.Equal("([Salary] >= 2.5 AND [Salary] <= 10)", BaseReport.ConditionTools.CondToString(between));
                Condition date = new Condition { m_Operator = Condition.Operators.Less, m_Value = new DateTime(2024, 1, 31, 8, 5, 0), m_FielterField = "Day" };
                Assert.Equal("[Day] < #01/31/2024 08:05:00#", BaseReport.ConditionTools.CondToString(date));
                // With m_TimeOnly set, the value is compared as an "HH:mm" string in quotes.
                date.m_TimeOnly = true;
                Assert.Equal("[Day] < '08:05'", BaseReport.ConditionTools.CondToString(date));
                // Contains becomes LIKE with % on both sides; the single quote is doubled and the
                // * wildcard is wrapped in brackets so it matches itself.
                Condition name = new Condition { m_Operator = Condition.Operators.Contains, m_Value = "O'H*", m_FielterField = "Name" };
                Assert.Equal("[Name] LIKE '%O''H[*]%'", BaseReport.ConditionTools.CondToString(name));
                // A condition with no operator or value produces no text.
                Assert.Equal("", BaseReport.ConditionTools.CondToString(new Condition { m_FielterField = "Name" }));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void PrepareToPreviewFiltersAndSortsTheResultRows()
        {
            BaseReport report = new BaseReport();
            DataTable t = Detail();
            report.getm_dataGrid().DataSource = t;
            report.InitFilterList();
            // Entry 0's two conditions are alternatives and entry 1 narrows further: Sami passes
            // Salary > 3, Lina passes Name = Lina, and Omar passes Salary > 3 but fails Dept <> B.
            // Entry 2 sorts by Salary with order type 1, which the expected result shows as
            // ascending, 2.25 before 10.25.
            report.m_FielterList[0].m_Condition = new Condition { m_Operator = Condition.Operators.Greater, m_Value = 3.0, m_FielterField = "Salary" };
            report.m_FielterList[0].m_Condition2 = new Condition { m_Operator = Condition.Operators.Equal, m_Value = "Lina", m_FielterField = "Name" };
            report.m_FielterList[1].m_Condition3 = new Condition { m_Operator = Condition.Operators.NotEqual, m_Value = "B", m_FielterField = "Dept" };
            report.m_FielterList[2].m_FieldName = "Salary";
            report.m_FielterList[2].m_OrderType = 1;
            report.m_ChosenFildList.Add(NewField("Name", "Employee", typeof(string)));
            report.m_GroupFieldList[0].m_FieldName = "Dept";
            // PrepareToPreview applies the filter and sort to the view of the grid's own table,
            // and the template gets the chosen field list itself, not a copy, along with the group
            // field.
            ReportTemplate template = report.PrepareToPreview();
            Assert.Equal(new[] { "Lina", "Sami" }, t.DefaultView.Cast<DataRowView>().Select(r => (string)r["Name"]).ToArray());
            Assert.Same(report.m_ChosenFildList, template.m_FildList);
            Assert.Equal("Dept", template.m_GroupingList[0].m_FieldName);
        }

        [Fact]
        public void HoursAreWrittenAndReadAsHoursAndMinutes()
        {
            // Fractional hours become minutes, so 25.25 is 25 hours 15 minutes; hours are not
            // wrapped at 24, and a negative value puts its sign before the whole text. Reading
            // reverses this, and an empty string reads as 0.
            Assert.Equal("25:15", BaseReport.GetHourFormat(25.25));
            Assert.Equal("-01:30", BaseReport.GetHourFormat(-1.5));
            Assert.Equal(-1.5, BaseReport.GetDoubleHourFormat("-01:30"));
            Assert.Equal(0.25, BaseReport.GetDoubleHourFormat("00:15"));
            Assert.Equal(0, BaseReport.GetDoubleHourFormat(""));
        }

        [Fact]
        public void SearchEditKeepsASelectionUntilTheUserEdits()
        {
            searhcEdit edit = new searhcEdit();
            int changes = 0;
            edit.OnChangeGUID += (s, e) => changes++;
            Guid g = Guid.NewGuid();
            // setData shows "code - name" and stores the GUID without raising OnChangeGUID. Typing
            // afterwards drops the selection: the GUID becomes empty, CodeVal is cleared and the
            // event fires once. Setting GUID to empty also clears the text and fires the event
            // again.
            edit.setData(g, "C1", "Main store");
            Assert.Equal("C1 - Main store", edit.Text);
            Assert.Equal(g, edit.GUID);
            Assert.Equal(0, changes);
            edit.Text = "Main";
            Assert.Equal(Guid.Empty, edit.GUID);
            Assert.Equal("", edit.CodeVal);
            Assert.Equal(1, changes);
            edit.setData(g, "C1", "Main store");
            edit.GUID = Guid.Empty;
            Assert.Equal("", edit.Text);
            Assert.Equal(2, changes);
        }

        [Fact]
        public void SearchEditClearedByGuidForgetsTheOldCodeAndName()
        {
            searhcEdit edit = new searhcEdit();
            edit.setData(Guid.NewGuid(), "C1", "Main store");
            // Clearing through GUID also empties the stored code and name, not only the text.
            edit.GUID = Guid.Empty;
            Assert.Equal("", edit.CodeVal);
            Assert.Equal("", edit.NameVal);
        }

        [Fact]
        public void ReportMadeInAContainerWaitsForItsTemplate()
        {
            using (System.ComponentModel.Container c = new System.ComponentModel.Container())
            {
                // The container constructor registers the preview as the container's first
                // component.
                ReportPreview report = new ReportPreview(c);
                Assert.Same(report, c.Components[0]);
            }
        }

        [Fact]
        public void SearchQueriesTheFieldsWithTheTextAsAParameter()
        {
            // Field names are split on semicolons and trimmed, so " Name " becomes "Name". The
            // expected query selects GUID, Code, Name and LatinName and then PR6U1 without
            // repeating Code or Name, matches each listed field with LIKE against the @SearchText
            // parameter after casting it to NVARCHAR(4000), and orders by the fourth argument.
            SearchEngine se = new SearchEngine("vwNVMaterial", "Code; Name ;PR6U1", "", "Name");
            Assert.Equal(new[] { "Code", "Name", "PR6U1" }, se.m_Fields);
            Assert.Equal("SELECT [GUID], [Code], [Name], [LatinName], [PR6U1] FROM [vwNVMaterial] WHERE "
                + "CAST([Code] AS NVARCHAR(4000)) LIKE @SearchText OR CAST([Name] AS NVARCHAR(4000)) LIKE @SearchText"
                + " OR CAST([PR6U1] AS NVARCHAR(4000)) LIKE @SearchText ORDER BY Name", se.GetSelectCommand(false));
        }

        [Fact]
        public void SearchResultsOfAGivenTableListItsRows()
        {
            DataTable t = new DataTable("Store");
            t.Columns.Add("GUID", typeof(Guid));
            t.Columns.Add("Code");
            t.Columns.Add("Name");
            t.Columns.Add("LatinName");
            Guid g = Guid.NewGuid();
            t.Rows.Add(g, "S1", "مخزن", "Main");
            Guid g2 = Guid.NewGuid();
            DataRow picked = t.Rows.Add(g2, "S2", "فرع", "");
            t.Rows.Add(Guid.NewGuid(), "S3", "ثالث", "Third");
            // This constructor lists the given table's rows directly, one grid row per table row,
            // three here.
            using (SearchResultForm form = new SearchResultForm(t))
            {
                DataGridView grid = (DataGridView)typeof(SearchResultForm).GetField("m_gridView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Assert.Equal(3, grid.Rows.Count);
                // Latin names are shown left to right unless they are blank.
                Assert.Equal(new object[] { "Main", g, "S1" }, new[] { grid["Name", 0].Value, grid["GUID", 0].Value, grid["Code", 0].Value });
                Assert.Equal("فرع", grid["Name", 1].Value);

                // The form's Shown and FormClosed read and save column sizes on SQL Server; without
                // one Show throws from Shown, and FormClosed's error reaches ThreadException.
                bool closed = false;
                // closed records whether FormClosing ran without being cancelled, which pressing
                // OK is expected to cause.
                form.FormClosing += (s, e) => closed = !e.Cancel;
                // An empty handler is attached only for the duration so that errors routed to
                // ThreadException are absorbed; finally removes it again.
                ThreadExceptionEventHandler ignore = (s, e) => { };
                Application.ThreadException += ignore;
                try
                {
                    Assert.ThrowsAny<Exception>(() => form.Show());
                    // The OK button takes the selected row 1 and closes the form; the single
                    // result carries that row's GUID, code and name and the source DataRow.
                    grid.ClearSelection();
                    grid.Rows[1].Selected = true;
                    ((Button)typeof(SearchResultForm).GetField("OkBtn", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).PerformClick();
                }
                finally
                {
                    Application.ThreadException -= ignore;
                }
                Assert.True(closed);
                SearchEngine.SearchResult result = Assert.Single(form.m_SearchResult.Cast<SearchEngine.SearchResult>());
                Assert.Equal(new object[] { g2, "S2", "فرع", picked }, new object[] { result.m_Guid, result.m_Code, result.m_Name, result.m_DataRow });
            }
        }

        [Fact]
        public void GuidColumnPutsThePickedRecordIntoItsCell()
        {
            DataGridView grid = new DataGridView();
            // With the grid left to right, the cell is expected to show the code with the record's
            // LatinName, "S1 - Main".
            grid.RightToLeft = RightToLeft.No;
            GUIDColumn column = new GUIDColumn("Store", "Code;Name;LatinName", "Code", "Name", "LatinName");
            grid.Columns.Add(column);
            grid.Rows.Add(2);
            ChangeGUIDEventArgs args = null;
            column.OnChangeGUID += (s, e) => args = e;
            DataTable t = new DataTable();
            t.Columns.Add("GUID", typeof(Guid));
            t.Columns.Add("Code");
            t.Columns.Add("Name");
            t.Columns.Add("LatinName");
            Guid g = Guid.NewGuid();
            // grid[0, 1] is column 0 of row 1, so the event reports row index 1.
            GUIDCell cell = (GUIDCell)grid[0, 1];
            column.SetRecord(cell, SearchEngine.ToResult(t.Rows.Add(g, "S1", "مخزن", "Main")));
            Assert.Equal("S1 - Main", cell.Value);
            Assert.Equal(g, cell.GUID);
            Assert.Equal(1, args.m_RowIndex);
            Assert.Equal(g, args.m_GUID);
            // A null record clears the cell and still raises OnChangeGUID, with an empty GUID.
            column.SetRecord(cell, null);
            Assert.Null(cell.Value);
            Assert.Equal(Guid.Empty, args.m_GUID);
        }
        class Editor : DevExpress.XtraEditors.TextEdit
        {
            /// <summary>
            /// Exposes the editor's protected key-down and leave handling, so the test can send
            /// Escape and leave focus without a window.
            /// </summary>
            public void Key(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
            public void LeaveNow() { OnLeave(EventArgs.Empty); }
        }

        [Fact]
        public void EscapeInTheGridEditorSkipsOnlyTheNextSearch()
        {
            SearchEditGrid item = new SearchEditGrid();
            item.TableName = "Store";
            item.Fields = "Code;Name";
            Editor editor = new Editor();
            editor.Properties = item;
            editor.Text = "Main";
            // Escape suppresses the search of the next Leave only: the GUID stays empty and that
            // Leave completes without a database call.
            editor.Key(Keys.Escape);
            editor.LeaveNow();
            Assert.Equal(Guid.Empty, item.GUID);
            // The next Leave searches again, which needs the database.
            Assert.ThrowsAny<Exception>(() => editor.LeaveNow());
        }

        [Fact]
        public void ReportDialogsOpenLaidOutOnTheReport()
        {
            BaseReport report = new BaseReport();
            report.m_AllFildList.Add(NewField("Name", "Employee", typeof(string)));
            report.m_AllFildList.Add(NewField("Salary", "Salary", typeof(double)));
            FielterForm filter = new FielterForm(report);
            // InitFilterGrid creates ten filter rows and leaves m_FielterList with ten entries.
            filter.InitFilterGrid();
            Assert.Equal(10, filter.m_filterGrid.Rows.Count);
            Assert.Equal(10, report.m_FielterList.Length);
            // Field captions are offered only once some fields are chosen.
            Assert.Equal(0, filter.FieldCol.Items.Count);
            report.m_ChosenFildList.Add(report.m_AllFildList[0]);
            filter = new FielterForm(report);
            filter.InitFilterGrid();
            // Once any field is chosen, the column offers the captions of all fields, not only the
            // chosen one.
            Assert.Equal(new object[] { "Employee", "Salary" }, filter.FieldCol.Items.Cast<object>().ToArray());
            // PageSetupForm lists every entry of BaseReport.PaperKinds, GroupingForm has a single
            // button captioned Close, FieldProp shows the field's caption and ExportForm has four
            // check boxes.
            PageSetupForm page = new PageSetupForm(report);
            Assert.Equal(BaseReport.PaperKinds.Length, page.PaperKindcmb.Items.Count);
            Assert.Equal("Close", new GroupingForm(report).Controls.OfType<Button>().Single().Text);
            Assert.Equal("Employee", new FieldProp(report.m_AllFildList[0]).CaptionTextBox.Text);
            Assert.Equal(4, new ExportForm(report).Controls.OfType<CheckBox>().Count());
        }
    }
}
