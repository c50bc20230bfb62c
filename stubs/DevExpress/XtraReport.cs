// Stand-in for DevExpress.XtraReports.UI.XtraReport, the core of a commercial report renderer that can't be
// had here. It does the part this program needs, in a plain way: it lays the bands out page by page over the
// rows of the data source (report header, page header, groups with header and footer, detail, report
// footer, page footer), fills data bindings, raises BeforePrint and the custom summary events, and exports
// the pages it laid out as text, CSV, HTML or one image; as PDF through PDFsharp 6.2.4, one drawn picture a
// page; and as XLSX or XLS through NPOI 2.7.2, the lines and fields of the CSV export as rows and cells.
// Sizes are report units (hundredths of an inch), drawn one unit to one pixel.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.XtraPrinting;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : Component
    {
        /// <summary>Portrait page sizes of the paper kinds the program offers, in hundredths of an inch.</summary>
        private static readonly Dictionary<PaperKind, Size> PaperSizes = new Dictionary<PaperKind, Size>
        {
            { PaperKind.Letter, new Size(850, 1100) }, { PaperKind.Legal, new Size(850, 1400) },
            { PaperKind.A3, new Size(1169, 1654) }, { PaperKind.A4, new Size(827, 1169) },
            { PaperKind.A5, new Size(583, 827) }, { PaperKind.B4, new Size(1012, 1433) },
            { PaperKind.B5, new Size(717, 1012) }, { PaperKind.Executive, new Size(725, 1050) },
            { PaperKind.Tabloid, new Size(1100, 1700) }, { PaperKind.Ledger, new Size(1700, 1100) },
            { PaperKind.Statement, new Size(550, 850) }, { PaperKind.Folio, new Size(850, 1300) },
            { PaperKind.Quarto, new Size(846, 1083) }, { PaperKind.Note, new Size(850, 1100) },
        };

        private PaperKind m_PaperKind = PaperKind.Letter;
        private bool m_Landscape;
        private DataRowView m_CurrentRow;
        private int m_PageNumber;

        public XtraReport()
        {
            Margins = new Margins(100, 100, 100, 100);
            Bands = new BandCollection();
            PrintingSystem = new PrintingSystemBase(this);
            PageWidth = 850;
            PageHeight = 1100;
        }

        public Margins Margins { get; set; }
        public int PageWidth { get; set; }
        public int PageHeight { get; set; }
        public Size PageSize { get { return new Size(PageWidth, PageHeight); } }
        public BandCollection Bands { get; private set; }
        public PrintingSystemBase PrintingSystem { get; private set; }
        /// <summary>A DataSet or DataTable; detail rows come from the table the detail band is bound to.</summary>
        public object DataSource { get; set; }

        /// <summary>Setting a known paper kind sets the page size (turned when Landscape); Custom keeps it.</summary>
        public PaperKind PaperKind
        {
            get { return m_PaperKind; }
            set
            {
                m_PaperKind = value;
                Size s;
                if (PaperSizes.TryGetValue(value, out s))
                {
                    PageWidth = m_Landscape ? s.Height : s.Width;
                    PageHeight = m_Landscape ? s.Width : s.Height;
                }
            }
        }

        /// <summary>Turning the page swaps its width and height.</summary>
        public bool Landscape
        {
            get { return m_Landscape; }
            set
            {
                if (value != m_Landscape)
                {
                    int w = PageWidth;
                    PageWidth = PageHeight;
                    PageHeight = w;
                }
                m_Landscape = value;
            }
        }

        /// <summary>The record being laid out, or null outside the layout.</summary>
        public object GetCurrentRow()
        {
            return m_CurrentRow;
        }

        public object GetCurrentColumnValue(string columnName)
        {
            if (m_CurrentRow == null || !m_CurrentRow.Row.Table.Columns.Contains(columnName))
                return null;
            return m_CurrentRow[columnName];
        }

        #region layout

        /// <summary>One thing drawn on a page, at a place relative to the page's printable area.</summary>
        internal class RenderItem
        {
            public RectangleF Bounds;
            public string Text;
            public Image Image;
            public ImageSizeMode Sizing;
            public Font Font;
            public Color BackColor;
            public Color ForeColor;
            public Color BorderColor;
            public int BorderWidth;
            public BorderSide Borders;
            public TextAlignment Alignment;
            /// <summary>A table cell or label: a field of a line in text and CSV exports.</summary>
            public bool IsField;
        }

        internal class RenderPage
        {
            public List<RenderItem> Items = new List<RenderItem>();
        }

        private List<RenderPage> m_Pages;
        private RenderPage m_Page;
        private float m_Y;
        private bool m_GroupFooterPrinted;

        private float ContentWidth { get { return PageWidth - Margins.Left - Margins.Right; } }
        private float ContentHeight { get { return PageHeight - Margins.Top - Margins.Bottom; } }

        private T FindBand<T>() where T : Band
        {
            return Bands.OfType<T>().FirstOrDefault();
        }

        /// <summary>Lays out every band over the data and returns the pages.</summary>
        internal List<RenderPage> CreateDocument()
        {
            m_Pages = new List<RenderPage>();
            m_GroupFooterPrinted = false;
            GroupHeaderBand groupHeader = FindBand<GroupHeaderBand>();
            GroupFooterBand groupFooter = FindBand<GroupFooterBand>();
            DetailBand detail = FindBand<DetailBand>();
            List<XRLabel> summaries = new List<XRLabel>();
            foreach (Band b in Bands)
                CollectSummaries(b, summaries);

            // Detail rows come from the first DataTable bound anywhere in the detail band, else
            // from DataSource when it is a DataTable, else from the first table of a DataSet, in
            // the table's default view order. XtraReports picks the table through the report's
            // DataMember, which this stub does not have.
            List<DataRowView> rows = DetailRows(detail);
            // Only the first group field of the first group header band is used here, so there is
            // one level of grouping. XtraReports groups by every field of every group header band,
            // nested in band order.
            GroupField group = groupHeader != null && groupHeader.GroupFields.Count > 0 ? groupHeader.GroupFields[0] : null;
            if (group != null && rows.Count > 0 && rows[0].Row.Table.Columns.Contains(group.FieldName))
            {
                // A stable sort, so rows keep their order inside each group.
                rows = (group.SortOrder == XRColumnSortOrder.Descending
                    ? rows.OrderByDescending(r => r[group.FieldName], Comparer<object>.Create(CompareValues))
                    : rows.OrderBy(r => r[group.FieldName], Comparer<object>.Create(CompareValues))).ToList();
            }
            else
            {
                group = null;
            }

            m_CurrentRow = rows.Count > 0 ? rows[0] : null;
            NewPage();
            Place(FindBand<ReportHeaderBand>());
            foreach (XRLabel s in summaries)
                s.RaiseSummaryReset();
            for (int i = 0; i < rows.Count; i++)
            {
                m_CurrentRow = rows[i];
                if (group != null && (i == 0 || CompareValues(rows[i][group.FieldName], rows[i - 1][group.FieldName]) != 0))
                {
                    if (i > 0)
                    {
                        m_CurrentRow = rows[i - 1];
                        PlaceGroupFooter(groupFooter);
                        m_CurrentRow = rows[i];
                        foreach (XRLabel s in summaries)
                            s.RaiseSummaryReset();
                    }
                    Place(groupHeader);
                }
                foreach (XRLabel s in summaries)
                    s.RaiseSummaryRowChanged();
                Place(detail);
            }
            if (group != null)
            {
                m_CurrentRow = rows[rows.Count - 1];
                PlaceGroupFooter(groupFooter);
            }
            Place(FindBand<ReportFooterBand>());
            FinishPage();
            m_CurrentRow = null;
            return m_Pages;
        }

        private static int CompareValues(object a, object b)
        {
            if (a == null || a == DBNull.Value)
                return (b == null || b == DBNull.Value) ? 0 : -1;
            if (b == null || b == DBNull.Value)
                return 1;
            IComparable ca = a as IComparable;
            if (ca != null && a.GetType() == b.GetType())
                return ca.CompareTo(b);
            return string.CompareOrdinal(a.ToString(), b.ToString());
        }

        private static void CollectSummaries(XRControl c, List<XRLabel> list)
        {
            XRLabel label = c as XRLabel;
            if (label != null && label.HasSummary)
                list.Add(label);
            foreach (XRControl child in Children(c))
                CollectSummaries(child, list);
        }

        private static IEnumerable<XRControl> Children(XRControl c)
        {
            XRTable table = c as XRTable;
            if (table != null)
                foreach (XRTableRow r in table.Rows)
                    yield return r;
            XRTableRow row = c as XRTableRow;
            if (row != null)
                foreach (XRTableCell cell in row.Cells)
                    yield return cell;
            foreach (XRControl child in c.Controls)
                yield return child;
        }

        /// <summary>The rows of the table the detail band is bound to, in its default view's order.</summary>
        private List<DataRowView> DetailRows(DetailBand detail)
        {
            DataTable table = detail != null ? FirstBoundTable(detail) : null;
            if (table == null)
                table = DataSource as DataTable;
            if (table == null && DataSource is DataSet && ((DataSet)DataSource).Tables.Count > 0)
                table = ((DataSet)DataSource).Tables[0];
            List<DataRowView> rows = new List<DataRowView>();
            if (table != null)
                foreach (DataRowView r in table.DefaultView)
                    rows.Add(r);
            return rows;
        }

        private static DataTable FirstBoundTable(XRControl c)
        {
            foreach (XRBinding b in c.DataBindings)
                if (b.DataSource is DataTable)
                    return (DataTable)b.DataSource;
            foreach (XRControl child in Children(c))
            {
                DataTable t = FirstBoundTable(child);
                if (t != null)
                    return t;
            }
            return null;
        }

        private void NewPage()
        {
            m_Page = new RenderPage();
            m_Pages.Add(m_Page);
            m_PageNumber = m_Pages.Count;
            m_Y = 0;
            Band pageHeader = FindBand<PageHeaderBand>();
            if (pageHeader != null)
                m_Y += Render(pageHeader, m_Y);
        }

        private void FinishPage()
        {
            Band pageFooter = FindBand<PageFooterBand>();
            if (pageFooter != null)
                Render(pageFooter, ContentHeight - BandHeight(pageFooter));
        }

        private void PlaceGroupFooter(GroupFooterBand footer)
        {
            if (footer == null)
                return;
            // This is the only page break the stub honors: before a group footer after the first
            // one has printed. XtraReports honors a band's PageBreak setting, such as BeforeBand
            // or AfterBand, on any band.
            if (footer.PageBreak == PageBreak.BeforeBandExceptFirstEntry && m_GroupFooterPrinted)
            {
                FinishPage();
                NewPage();
            }
            Place(footer);
            m_GroupFooterPrinted = true;
        }

        /// <summary>Puts a band below the last one, on a new page when it does not fit above the page footer.</summary>
        private void Place(Band band)
        {
            if (band == null)
                return;
            Band pageFooter = FindBand<PageFooterBand>();
            float room = ContentHeight - (pageFooter != null ? BandHeight(pageFooter) : 0);
            float h = BandHeight(band);
            Band pageHeader = FindBand<PageHeaderBand>();
            float top = pageHeader != null ? BandHeight(pageHeader) : 0;
            if (m_Y + h > room && m_Y > top)
            {
                FinishPage();
                NewPage();
            }
            m_Y += Render(band, m_Y);
        }

        /// <summary>A band is as high as its Height, or as its lowest undocked control when that is lower.</summary>
        private static float BandHeight(Band band)
        {
            float h = band.Height;
            foreach (XRControl c in band.Controls)
                if (c.Dock == XRDockStyle.None)
                    h = Math.Max(h, c.Top + c.Height);
                else
                    h = Math.Max(h, c.Height);
            return h;
        }

        private float Render(Band band, float y)
        {
            // Bands and their controls keep their set heights here, and text that does not fit is
            // cut off when drawn. In XtraReports, a label with CanGrow set, which is its default,
            // grows taller to fit its text and pushes the band down.
            float h = BandHeight(band);
            RaiseBeforePrint(band);
            foreach (XRControl c in band.Controls)
            {
                RectangleF r;
                if (c.Dock == XRDockStyle.Top)
                    r = new RectangleF(0, y, ContentWidth, c.Height);
                else if (c.Dock == XRDockStyle.Bottom)
                    r = new RectangleF(0, y + h - c.Height, ContentWidth, c.Height);
                else if (c.Dock == XRDockStyle.Fill)
                    r = new RectangleF(0, y, ContentWidth, h);
                else
                    r = new RectangleF(c.Left, y + c.Top, c.Width, c.Height);
                RenderControl(c, r);
            }
            return h;
        }

        private static void RaiseBeforePrint(XRControl c)
        {
            c.RaiseBeforePrint();
            foreach (XRControl child in Children(c))
                RaiseBeforePrint(child);
        }

        private void RenderControl(XRControl c, RectangleF r)
        {
            RenderItem item = new RenderItem();
            item.Bounds = r;
            item.Text = c is XRTable || c is XRTableRow ? null : c.Text;
            item.Font = c.EffectiveFont;
            item.BackColor = c.BackColor;
            item.ForeColor = c.ForeColor;
            item.BorderColor = c.BorderColor;
            item.BorderWidth = c.BorderWidth;
            item.Borders = c.Borders;
            item.Alignment = c.TextAlignment;
            item.IsField = c is XRLabel;
            XRPictureBox picture = c as XRPictureBox;
            if (picture != null)
            {
                item.Image = picture.Image;
                item.Sizing = picture.Sizing;
            }
            foreach (XRBinding b in c.DataBindings)
            {
                object value = BindingValue(b);
                if (b.PropertyName == "Text")
                    item.Text = FormatValue(value, b.FormatString);
                else if (b.PropertyName == "Image")
                    item.Image = value is byte[] ? Image.FromStream(new MemoryStream((byte[])value)) : value as Image;
            }
            XRLabel label = c as XRLabel;
            if (label != null && label.HasSummary)
            {
                string result = label.RaiseSummaryGetResult();
                if (result != null)
                    item.Text = result;
            }
            XRPageInfo pageInfo = c as XRPageInfo;
            if (pageInfo != null && pageInfo.PageInfo == XtraPrinting.PageInfo.Number)
                item.Text = FormatValue(m_PageNumber, pageInfo.Format);
            m_Page.Items.Add(item);

            XRTable table = c as XRTable;
            if (table != null && table.Rows.Count > 0)
            {
                float rowHeight = r.Height / table.Rows.Count;
                for (int i = 0; i < table.Rows.Count; i++)
                    RenderControl(table.Rows[i], new RectangleF(r.X, r.Y + i * rowHeight, r.Width, rowHeight));
            }
            XRTableRow row = c as XRTableRow;
            if (row != null)
            {
                float x = r.X;
                foreach (XRTableCell cell in row.Cells)
                {
                    RenderControl(cell, new RectangleF(x, r.Y, cell.Width, r.Height));
                    x += cell.Width;
                }
            }
            foreach (XRControl child in c.Controls)
                RenderControl(child, new RectangleF(r.X + child.Left, r.Y + child.Top, child.Width, child.Height));
        }

        /// <summary>
        /// The value of a binding for the current record. A data member "Table.Column" names a table of the
        /// same DataSet; a table other than the detail one gives its first row.
        /// </summary>
        private object BindingValue(XRBinding b)
        {
            DataTable table = b.DataSource as DataTable;
            string member = b.DataMember;
            int dot = member.IndexOf('.');
            if (table != null && dot > 0)
            {
                string prefix = member.Substring(0, dot);
                if (table.TableName == prefix)
                    member = member.Substring(dot + 1);
                else if (table.DataSet != null && table.DataSet.Tables.Contains(prefix))
                {
                    table = table.DataSet.Tables[prefix];
                    member = member.Substring(dot + 1);
                }
            }
            if (table == null || !table.Columns.Contains(member))
                return null;
            if (m_CurrentRow != null && m_CurrentRow.Row.Table == table)
                return m_CurrentRow[member];
            return table.DefaultView.Count > 0 ? table.DefaultView[0][member] : null;
        }

        /// <summary>Formats with a composite format such as "{0:0.00}"; an empty or unusable format gives ToString.</summary>
        private static string FormatValue(object value, string format)
        {
            if (value == null || value == DBNull.Value)
                return "";
            if (!string.IsNullOrEmpty(format))
            {
                try
                {
                    return string.Format(format, value);
                }
                catch (FormatException)
                {
                }
            }
            return value.ToString();
        }

        #endregion

        #region export

        /// <summary>The fields of each page as lines: fields at one height form a line, left to right.</summary>
        private List<List<string>> Lines()
        {
            List<List<string>> lines = new List<List<string>>();
            foreach (RenderPage page in CreateDocument())
            {
                foreach (var line in page.Items.Where(i => i.IsField && i.Text != null)
                    .GroupBy(i => (int)Math.Round(i.Bounds.Y)).OrderBy(g => g.Key))
                {
                    lines.Add(line.OrderBy(i => i.Bounds.X).Select(i => i.Text).ToList());
                }
            }
            return lines;
        }

        /// <summary>Writes the fields line by line, separated by tabs, as UTF-8.</summary>
        public void ExportToText(string path)
        {
            File.WriteAllLines(path, Lines().Select(l => string.Join("\t", l)), Encoding.UTF8);
        }

        /// <summary>Writes the fields line by line; a field holding the separator, a quote or a line break is quoted.</summary>
        public void ExportToCsv(string path, CsvExportOptions options)
        {
            string sep = options.Separator;
            Func<string, string> quote = s => (s.Contains(sep) || s.Contains("\"") || s.Contains("\n") || s.Contains("\r"))
                ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
            File.WriteAllLines(path, Lines().Select(l => string.Join(sep, l.Select(quote))), options.Encoding);
        }

        /// <summary>Writes each page as a block of absolutely placed boxes, images inline as PNG.</summary>
        public void ExportToHtml(string path)
        {
            StringBuilder html = new StringBuilder();
            html.Append("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"></head><body>\n");
            foreach (RenderPage page in CreateDocument())
            {
                html.AppendFormat("<div style=\"position:relative;width:{0}px;height:{1}px;margin:10px;border:1px solid #ccc\">\n", PageWidth, PageHeight);
                foreach (RenderItem item in page.Items)
                {
                    RectangleF b = item.Bounds;
                    html.AppendFormat("<div style=\"position:absolute;box-sizing:border-box;overflow:hidden;left:{0}px;top:{1}px;width:{2}px;height:{3}px;",
                        (int)(b.X + Margins.Left), (int)(b.Y + Margins.Top), (int)b.Width, (int)b.Height);
                    if (item.BackColor.A > 0)
                        html.AppendFormat("background:{0};", ColorTranslator.ToHtml(Color.FromArgb(255, item.BackColor)));
                    html.AppendFormat("color:{0};", ColorTranslator.ToHtml(Color.FromArgb(255, item.ForeColor)));
                    foreach (BorderSide side in new[] { BorderSide.Top, BorderSide.Bottom, BorderSide.Left, BorderSide.Right })
                        if ((item.Borders & side) != 0)
                            html.AppendFormat("border-{0}:{1}px solid {2};", side.ToString().ToLower(), item.BorderWidth, ColorTranslator.ToHtml(Color.FromArgb(255, item.BorderColor)));
                    if (item.Font != null)
                        html.AppendFormat("font-family:'{0}';font-size:{1}pt;{2}", item.Font.FontFamily.Name, item.Font.SizeInPoints, item.Font.Bold ? "font-weight:bold;" : "");
                    string a = item.Alignment.ToString();
                    html.AppendFormat("text-align:{0};", a.EndsWith("Left") ? "left" : a.EndsWith("Right") ? "right" : a.EndsWith("Justify") ? "justify" : "center");
                    html.Append("\">");
                    if (item.Image != null)
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            new Bitmap(item.Image).Save(ms, ImageFormat.Png);
                            html.AppendFormat("<img style=\"width:100%;height:100%\" src=\"data:image/png;base64,{0}\">", Convert.ToBase64String(ms.ToArray()));
                        }
                    }
                    if (!string.IsNullOrEmpty(item.Text))
                        html.Append(System.Net.WebUtility.HtmlEncode(item.Text).Replace("\n", "<br>"));
                    html.Append("</div>\n");
                }
                html.Append("</div>\n");
            }
            html.Append("</body></html>\n");
            File.WriteAllText(path, html.ToString(), Encoding.UTF8);
        }

        /// <summary>Draws the pages one under another into one picture.</summary>
        public void ExportToImage(string path, ImageFormat format)
        {
            List<RenderPage> pages = CreateDocument();
            using (Bitmap bmp = new Bitmap(Math.Max(1, PageWidth), Math.Max(1, PageHeight * pages.Count)))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                for (int p = 0; p < pages.Count; p++)
                    DrawPage(g, pages[p], p * PageHeight);
                bmp.Save(path, format);
            }
        }

        /// <summary>Draws one page's items inside its margins, the page's top edge at top.</summary>
        private void DrawPage(Graphics g, RenderPage page, float top)
        {
            foreach (RenderItem item in page.Items)
                Draw(g, item, Margins.Left, top + Margins.Top);
        }

        private static void Draw(Graphics g, RenderItem item, float dx, float dy)
        {
            RectangleF r = new RectangleF(item.Bounds.X + dx, item.Bounds.Y + dy, item.Bounds.Width, item.Bounds.Height);
            if (item.BackColor.A > 0)
                using (Brush back = new SolidBrush(item.BackColor))
                    g.FillRectangle(back, r);
            if (item.Image != null)
            {
                if (item.Sizing == ImageSizeMode.StretchImage)
                    g.DrawImage(item.Image, r);
                else
                    g.DrawImage(item.Image, r.X, r.Y);
            }
            if (!string.IsNullOrEmpty(item.Text))
            {
                string a = item.Alignment.ToString();
                using (StringFormat sf = new StringFormat())
                using (Brush fore = new SolidBrush(item.ForeColor))
                {
                    sf.Alignment = a.EndsWith("Left") ? StringAlignment.Near : a.EndsWith("Right") ? StringAlignment.Far : StringAlignment.Center;
                    sf.LineAlignment = a.StartsWith("Top") ? StringAlignment.Near : a.StartsWith("Bottom") ? StringAlignment.Far : StringAlignment.Center;
                    g.DrawString(item.Text, item.Font ?? SystemFonts.DefaultFont, fore, r, sf);
                }
            }
            if (item.Borders != BorderSide.None && item.BorderWidth > 0)
            {
                using (Pen pen = new Pen(item.BorderColor, item.BorderWidth))
                {
                    if ((item.Borders & BorderSide.Top) != 0) g.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
                    if ((item.Borders & BorderSide.Bottom) != 0) g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);
                    if ((item.Borders & BorderSide.Left) != 0) g.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom);
                    if ((item.Borders & BorderSide.Right) != 0) g.DrawLine(pen, r.Right, r.Top, r.Right, r.Bottom);
                }
            }
        }

        /// <summary>Draws each page into a picture and puts it on a PDF page of the report's page size.</summary>
        public void ExportToPdf(string path)
        {
            using (PdfDocument pdf = new PdfDocument())
            {
                foreach (RenderPage page in CreateDocument())
                {
                    using (Bitmap bmp = new Bitmap(Math.Max(1, PageWidth), Math.Max(1, PageHeight)))
                    using (Graphics g = Graphics.FromImage(bmp))
                    using (MemoryStream png = new MemoryStream())
                    {
                        g.Clear(Color.White);
                        DrawPage(g, page, 0);
                        bmp.Save(png, ImageFormat.Png);
                        png.Position = 0;
                        PdfPage pdfPage = pdf.AddPage();
                        pdfPage.Width = XUnit.FromPoint(PageWidth * 72.0 / 100);
                        pdfPage.Height = XUnit.FromPoint(PageHeight * 72.0 / 100);
                        // Each PDF page holds only a picture of the drawn page, so its text cannot
                        // be selected or searched. XtraReports writes text and lines into the PDF
                        // as vector content.
                        using (XImage image = XImage.FromStream(png))
                        using (XGraphics gfx = XGraphics.FromPdfPage(pdfPage))
                            gfx.DrawImage(image, 0, 0, pdfPage.Width.Point, pdfPage.Height.Point);
                    }
                }
                pdf.Save(path);
            }
        }

        /// <summary>Writes the fields line by line into the rows of one XLSX sheet, a text cell a field.</summary>
        public void ExportToXlsx(string path)
        {
            ExportToWorkbook(new XSSFWorkbook(), path);
        }

        /// <summary>Writes the fields line by line into the rows of one XLS sheet, a text cell a field.</summary>
        public void ExportToXls(string path)
        {
            ExportToWorkbook(new HSSFWorkbook(), path);
        }

        private void ExportToWorkbook(IWorkbook book, string path)
        {
            ISheet sheet = book.CreateSheet();
            List<List<string>> lines = Lines();
            for (int r = 0; r < lines.Count; r++)
            {
                IRow row = sheet.CreateRow(r);
                for (int c = 0; c < lines[r].Count; c++)
                    row.CreateCell(c).SetCellValue(lines[r][c]);
            }
            using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
                book.Write(file);
        }

        #endregion
    }
}
