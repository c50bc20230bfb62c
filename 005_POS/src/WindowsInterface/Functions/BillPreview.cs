/*
 * Draws a bill's DataSet through a PrintDocument, either to the printer or to a preview window.
 * Print and ShowPreview set the printer and call SetupPage before the document runs. BeginPrint
 * then lays out every page with no Graphics to count them and resets the paging state. Each
 * PrintPage lays out and draws the next page with the same LayoutPage, so the count matches the
 * pages drawn. Items come from the ExtDetail table and bound design fields from the first row of
 * the Bill table.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using DataAccess;
using ControlLibrary;

namespace WindowsInterface.Functions
{
    /// <summary>
    /// Prints or previews one bill by a print style: page header design on every page, header
    /// design on the first, the ExtDetail rows under the style's field captions, the footer design
    /// after the last row and the page footer design at the foot of every page. Design positions,
    /// sizes, margins and field widths are in hundredths of an inch; the row height is in
    /// millimetres. A continuous style prints on one page as long as the bill.
    /// </summary>
    public class BillPreview
    {
        private DataSet m_BillDataSet;
        private CouponTools.BillPrintStyle m_Style;
        private PrintDocument m_Document;
        private string m_PrinterName = "";
        private bool m_ShowPrintMarginsWarning = true;

        /// <summary>
        /// Paging state shared by the counting run and the drawing run: the next ExtDetail row,
        /// whether the footer design has been placed, and the current page. m_PagesCount feeds the
        /// PagesCount fields.
        /// </summary>
        private int m_NextRow;
        private bool m_FooterDone;
        private int m_PageNumber;
        private int m_PagesCount;

        public BillPreview(DataSet billDataSet, CouponTools.BillPrintStyle billPrintStyle)
        {
            m_BillDataSet = billDataSet;
            m_Style = billPrintStyle;
            m_Document = new PrintDocument();
            m_Document.BeginPrint += new PrintEventHandler(Document_BeginPrint);
            m_Document.PrintPage += new PrintPageEventHandler(Document_PrintPage);
        }

        /// <summary>
        /// The printer to print on; "" leaves the system's default printer.
        /// </summary>
        public string PrinterName
        {
            get { return m_PrinterName; }
            // null is stored as "", so the checks against "" cover it.
            set { m_PrinterName = value == null ? "" : value; }
        }

        /// <summary>
        /// When true, Print first asks whether to go on if a margin is smaller than the
        /// printer's unprintable edge.
        /// </summary>
        public bool ShowPrintMarginsWarning
        {
            // Write-only; Print reads it.
            set { m_ShowPrintMarginsWarning = value; }
        }

        public void Print()
        {
            try
            {
                if (m_PrinterName != "")
                    m_Document.PrinterSettings.PrinterName = m_PrinterName;
                SetupPage();
                if (m_ShowPrintMarginsWarning)
                {
                    PageSettings ps = m_Document.DefaultPageSettings;
                    // The check runs after SetupPage, so the style's margins are tested, and only
                    // left and top are compared. A left margin of 10 against a hard margin of 16
                    // asks the question, and any answer but Yes returns without printing.
                    if (ps.Margins.Left < ps.HardMarginX || ps.Margins.Top < ps.HardMarginY)
                    {
                        if (MessageBox.Show("The margins are outside the printable area of the page. Print anyway?", BaseForm.GetString("Application"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                            return;
                    }
                }
                m_Document.Print();
            }
            catch (Exception ex)
            {
                // An exception from setup or printing is shown in a message box, not thrown.
                MessageBox.Show(ex.Message, BaseForm.GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This path has no margin question and no catch. The preview runs the same BeginPrint and
        /// PrintPage handlers, and BeginPrint resets the paging state each time, so printing from
        /// the preview window starts again from the first row.
        /// </summary>
        public void ShowPreview()
        {
            if (m_PrinterName != "")
                m_Document.PrinterSettings.PrinterName = m_PrinterName;
            SetupPage();
            using (PrintPreviewDialog dlg = new PrintPreviewDialog())
            {
                dlg.Document = m_Document;
                // The preview window's size in pixels.
                dlg.Width = 800;
                dlg.Height = 600;
                dlg.ShowDialog();
            }
        }

        private DataTable Rows
        {
            get { return m_BillDataSet.Tables["ExtDetail"]; }
        }

        private static int DesignHeight(disghnclass design)
        {
            // A missing design takes no space.
            return design == null ? 0 : design.Pagehieght;
        }

        private int RowHeight
        {
            get
            {
                // The row height in millimetres is scaled by g_PixleInmilimitr and then raised to
                // the font height plus 2, so a font 14 high gives rows of at least 16.
                int h = (int)(m_Style.m_RowOptionsSetup.RowHeight * CouponDesign.g_PixleInmilimitr);
                return Math.Max(h, RowFont.Height + 2);
            }
        }

        private Font m_RowFont;
        private Font RowFont
        {
            get
            {
                // The font is made once, on first use. Without a family the style's own font is
                // shared, and a FontSize of 0 or less gives 9.
                if (m_RowFont == null)
                {
                    CouponTools.RowOptionsSetup o = m_Style.m_RowOptionsSetup;
                    if (o.FontFamily != "")
                        m_RowFont = new Font(o.FontFamily, (float)(o.FontSize > 0 ? o.FontSize : 9), (FontStyle)o.FontStyle);
                    else
                        m_RowFont = m_Style.m_Font;
                }
                return m_RowFont;
            }
        }

        /// <summary>
        /// Paper kind, orientation and margins from the style. A custom or continuous page gets a
        /// custom paper size; continuous pages are as long as the whole bill.
        /// </summary>
        private void SetupPage()
        {
            CouponTools.PageSetup p = m_Style.m_PageSetup;
            PageSettings ps = m_Document.DefaultPageSettings;
            ps.Landscape = p.PageOriantation != 0;
            // Margins takes left, right, top, bottom in that order.
            ps.Margins = new Margins(p.LeftMargin, p.RightMargin, p.TopMargin, p.BottomMargin);
            if (p.PaperKind == (int)PaperKind.Custom)
            {
                ps.PaperSize = new PaperSize("Custom", p.CustomPageWidth, p.CustomPageHeight);
            }
            else
            {
                // Other kinds take the first printer paper size of that kind; when none matches,
                // the current paper stays.
                foreach (PaperSize size in m_Document.PrinterSettings.PaperSizes)
                {
                    if ((int)size.Kind == p.PaperKind)
                    {
                        ps.PaperSize = size;
                        break;
                    }
                }
            }
            if (p.Continuous != 0)
            {
                // Margins of 20 and 20, a page header of 100, a header of 150, a footer of 80, a
                // page footer of 50 and 10 rows of 25 give 40 + 250 + 275 + 130 = 695. The extra
                // row is the caption line, so LayoutPage fits everything on one page.
                int height = p.TopMargin + p.BottomMargin
                    + DesignHeight(m_Style.m_PageHeaderDesigne) + DesignHeight(m_Style.m_HeaderDesigne)
                    + (Rows.Rows.Count + 1) * RowHeight
                    + DesignHeight(m_Style.m_FooterDesigne) + DesignHeight(m_Style.m_PageFooterDesigne);
                // The width is kept from the paper chosen above.
                ps.PaperSize = new PaperSize("Continuous", ps.PaperSize.Width, height);
            }
        }

        private void Document_BeginPrint(object sender, PrintEventArgs e)
        {
            // A dry run of the pages gives the page count that PagesCount fields show.
            Rectangle bounds = MarginBounds(m_Document.DefaultPageSettings);
            m_NextRow = 0;
            m_FooterDone = false;
            m_PageNumber = 0;
            // The loop ends: once the rows are done, a later page holds nothing below its page
            // header, y stays at pageFirstY, and the footer is placed there.
            while (LayoutPage(null, bounds))
            {
            }
            // The state is reset so the real pages start again at the first row and page 1.
            m_PagesCount = m_PageNumber;
            m_NextRow = 0;
            m_FooterDone = false;
            m_PageNumber = 0;
        }

        /// <summary>
        /// Builds, from the page bounds and margins, the same margin rectangle that PrintPage gets
        /// as e.MarginBounds.
        /// </summary>
        private static Rectangle MarginBounds(PageSettings ps)
        {
            Rectangle page = ps.Bounds;
            Margins m = ps.Margins;
            return new Rectangle(page.Left + m.Left, page.Top + m.Top, page.Width - m.Left - m.Right, page.Height - m.Top - m.Bottom);
        }

        private void Document_PrintPage(object sender, PrintPageEventArgs e)
        {
            // HasMorePages becomes false on the page that took the footer design.
            e.HasMorePages = LayoutPage(e.Graphics, e.MarginBounds);
        }

        /// <summary>
        /// Lays out the next page, drawing it when g is not null. Returns whether another page
        /// follows. Every page takes at least one row, so a row taller than the page can't stall.
        /// </summary>
        private bool LayoutPage(Graphics g, Rectangle b)
        {
            m_PageNumber++;
            int y = b.Top;
            // Room for the page footer is kept at the bottom of every page.
            int bottom = b.Bottom - DesignHeight(m_Style.m_PageFooterDesigne);
            DrawDesign(g, m_Style.m_PageHeaderDesigne, b, y);
            y += DesignHeight(m_Style.m_PageHeaderDesigne);
            // The header design goes on page 1 only.
            if (m_PageNumber == 1)
            {
                DrawDesign(g, m_Style.m_HeaderDesigne, b, y);
                y += DesignHeight(m_Style.m_HeaderDesigne);
            }
            int rowHeight = RowHeight;
            if (m_NextRow < Rows.Rows.Count)
            {
                // The caption line is drawn on every page that still has rows.
                DrawRow(g, b, y, null);
                y += rowHeight;
                int first = m_NextRow;
                // With bottom 1000, y 300 after the headers and captions, and rows of 25, rows go
                // at y 300, 325 … 975, so 28 rows fit, since 975 + 25 = 1000 still holds.
                while (m_NextRow < Rows.Rows.Count && (y + rowHeight <= bottom || m_NextRow == first))
                {
                    DrawRow(g, b, y, Rows.Rows[m_NextRow]);
                    y += rowHeight;
                    m_NextRow++;
                }
            }
            int pageFirstY = b.Top + DesignHeight(m_Style.m_PageHeaderDesigne);
            // The footer needs room below the last row, unless y is still at pageFirstY. Otherwise
            // one more page carries only the footer.
            if (m_NextRow >= Rows.Rows.Count && (y + DesignHeight(m_Style.m_FooterDesigne) <= bottom || y == pageFirstY))
            {
                DrawDesign(g, m_Style.m_FooterDesigne, b, y);
                m_FooterDone = true;
            }
            // The page footer is drawn at the reserved bottom of every page, the last included.
            DrawDesign(g, m_Style.m_PageFooterDesigne, b, bottom);
            return !m_FooterDone;
        }

        /// <summary>
        /// One line of the items table: the captions when row is null, else the row's values.
        /// Right-to-left bills run the fields from the right edge.
        /// </summary>
        private void DrawRow(Graphics g, Rectangle b, int y, DataRow row)
        {
            // No Graphics means the counting run: nothing is drawn, but LayoutPage still moves y
            // by the same amounts.
            if (g == null || m_Style.m_FildList == null)
                return;
            // The captions are bold. Only this bold copy is disposed at the end, since RowFont may
            // be the style's own font.
            Font font = row == null ? new Font(RowFont, FontStyle.Bold) : RowFont;
            // In right-to-left bills the fields run leftward: widths 100 and 80 from a right edge
            // of 800 give cells 700–800 and 620–700.
            int x = BaseClass.m_RToL ? b.Right : b.Left;
            int rowHeight = RowHeight;
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Near;
            sf.Trimming = StringTrimming.EllipsisCharacter;
            if (BaseClass.m_RToL)
                sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            for (int i = 0; i < m_Style.m_FildList.Count; i++)
            {
                DataAccess.RT.Field field = m_Style.m_FildList[i];
                Rectangle cell = BaseClass.m_RToL ? new Rectangle(x - field.m_Width, y, field.m_Width, rowHeight) : new Rectangle(x, y, field.m_Width, rowHeight);
                x += BaseClass.m_RToL ? -field.m_Width : field.m_Width;
                string text = row == null ? field.m_FieldCaption : FormatValue(row[field.m_FieldName], field.m_Formate);
                g.DrawString(text, font, Brushes.Black, cell, sf);
                if (m_Style.m_RowOptionsSetup.VirticalLines != 0)
                {
                    g.DrawLine(Pens.Black, cell.Left, cell.Top, cell.Left, cell.Bottom);
                    g.DrawLine(Pens.Black, cell.Right, cell.Top, cell.Right, cell.Bottom);
                }
                // The caption line always gets a bottom line; value rows get one only when
                // HorizintalLines is set.
                if (m_Style.m_RowOptionsSetup.HorizintalLines != 0 || row == null)
                    g.DrawLine(Pens.Black, cell.Left, cell.Bottom, cell.Right, cell.Bottom);
            }
            if (row == null)
                font.Dispose();
        }

        private static string FormatValue(object value, string format)
        {
            if (value == null || value == DBNull.Value)
                return "";
            // A field format goes into a composite format, so "N2" shows 1234.5 as 1,234.50 under
            // an English culture.
            if (format != null && format != "")
                return string.Format("{0:" + format + "}", value);
            // Without a format, floats and decimals go through GetPriceFormates, dates become
            // short dates and everything else uses ToString.
            if (value is double || value is decimal || value is float)
                return StsticValue.GetPriceFormates(Convert.ToDouble(value));
            if (value is DateTime)
                return ((DateTime)value).ToShortDateString();
            return value.ToString();
        }

        private void DrawDesign(Graphics g, disghnclass design, Rectangle b, int top)
        {
            if (g == null || design == null || design.Obdesign == null)
                return;
            // Objects are placed relative to b.Left and the section's top, so X 50 and Y 10 with a
            // left of 100 and a top of 300 draw at (150, 310).
            for (int i = 0; i < design.Obdesign.Count; i++)
                DrawObject(g, design.Obdesign[i].CouD, b.Left, top);
        }

        /// <summary>
        /// One design object: type 2 a picture, type 8 a barcode of its text, every other type a
        /// text box. Its text is the bill header's column named by FieldName, one of the print-time
        /// fields, or else its own StrValue.
        /// </summary>
        private void DrawObject(Graphics g, CouponDataRow d, int left, int top)
        {
            Rectangle r = new Rectangle(left + d.X, top + d.Y, d.W, d.H);
            Color back = Color.FromArgb(d.BackColor);
            // The background is filled only when it is not transparent and not the system control
            // colour.
            if (back.A != 0 && back.ToArgb() != SystemColors.Control.ToArgb())
            {
                using (Brush brush = new SolidBrush(back))
                    g.FillRectangle(brush, r);
            }
            if (d.Type == 2)
            {
                if (d.image != null)
                {
                    using (Image image = Image.FromStream(new MemoryStream(d.image)))
                        g.DrawImage(image, r);
                }
            }
            else if (d.Type == 8)
            {
                string code = ObjectText(d);
                if (code != "" && r.Width > 0 && r.Height > 0)
                {
                    ZXing.BarcodeWriter writer = new ZXing.BarcodeWriter();
                    writer.Format = ZXing.BarcodeFormat.CODE_128;
                    // PureBarcode leaves out the readable text unless ValueType is 1, and the
                    // barcode is sized to the object's rectangle.
                    writer.Options = new ZXing.Common.EncodingOptions { Width = r.Width, Height = r.Height, PureBarcode = d.ValueType != 1, Margin = 0 };
                    using (Bitmap barcode = writer.Write(code))
                        g.DrawImage(barcode, r);
                }
            }
            else
            {
                // Tahoma and size 8 are used when the object has no font name or size.
                using (Font font = new Font(d.FontName == null || d.FontName == "" ? "Tahoma" : d.FontName, d.FontSiza > 0 ? d.FontSiza : 8))
                using (StringFormat sf = TextFormat(d.TextAlign))
                    g.DrawString(ObjectText(d), font, Brushes.Black, r, sf);
            }
            // Borders are at least 1 wide. A colour with alpha 0 is made opaque, so a stored
            // RGB-only value still draws.
            int width = Math.Max(1, d.BorderWidth);
            Color borderColor = Color.FromArgb(d.BorderColor);
            if (borderColor.A == 0)
                borderColor = Color.FromArgb(255, borderColor);
            using (Pen pen = new Pen(borderColor, width))
            {
                if (d.BorderTop == 1) g.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
                if (d.BorderBottom == 1) g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);
                if (d.BorderLeft == 1) g.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom);
                if (d.BorderRight == 1) g.DrawLine(pen, r.Right, r.Top, r.Right, r.Bottom);
            }
        }

        /// <summary>
        /// The designer's alignment codes: rows top, middle, bottom; columns right, center, left
        /// (0 TopRight ... 8 BottomLeft); anything else centred.
        /// </summary>
        private static StringFormat TextFormat(int align)
        {
            StringFormat sf = new StringFormat();
            if (align < 0 || align > 8)
                align = 4;
            // Code 5 gives row 5 / 3 = 1, centred vertically, and column 5 % 3 = 2, Near, which is
            // left for left-to-right text: middle left.
            sf.LineAlignment = align / 3 == 0 ? StringAlignment.Near : (align / 3 == 1 ? StringAlignment.Center : StringAlignment.Far);
            int column = align % 3;
            sf.Alignment = column == 0 ? StringAlignment.Far : (column == 1 ? StringAlignment.Center : StringAlignment.Near);
            return sf;
        }

        private string ObjectText(CouponDataRow d)
        {
            // Without a field name the object's own text is used.
            if (d.FieldName == null || d.FieldName == "")
                return d.StrValue == null ? "" : d.StrValue;
            switch (d.FieldName)
            {
                case "PrintingDate":
                    return DateTime.Now.ToShortDateString();
                case "PrintingTime":
                    return DateTime.Now.ToShortTimeString();
                case "CurrentUser":
                    return BaseClass.GetCurrentUserInfo().m_Name;
                case "CurrentUserCode":
                    // The Users row is read each time this field is drawn.
                    DataRow user = DbTools.GetRecDataRow("Users", BaseClass.GetCurrentUserInfo().m_Guid);
                    return user == null ? "" : user["Number"].ToString();
                case "PageNumber":
                    return m_PageNumber.ToString();
                case "PagesCount":
                    return m_PagesCount.ToString();
            }
            DataTable header = m_BillDataSet.Tables["Bill"];
            // A column of the Bill header with that name is formatted by ValueFormat; any other
            // name falls back to StrValue.
            if (header != null && header.Rows.Count > 0 && header.Columns.Contains(d.FieldName))
                return FormatValue(header.Rows[0][d.FieldName], d.ValueFormat);
            return d.StrValue == null ? "" : d.StrValue;
        }
    }
}
