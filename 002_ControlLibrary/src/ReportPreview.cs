/*
 * Builds a DevExpress print layout at runtime from a ReportTemplate, a detail table and a footer
 * table. The constructors number the detail rows into a RowNumber column and size the page through
 * InitPage, then ExtraInitializeComponent assembles the bands. Those bands are an optional group
 * header and footer, image bands, header cells placed by CalcHeaderCells and the AddHeaderCell
 * overloads, a caption table, a detail table and static footer tables. During printing,
 * xrTableDet_BeforePrint restyles the shared detail cells for each row, and the four summary
 * handlers keep a running group total in each footer cell's Tag. The constructors must set
 * m_Template, table and footerTable before ExtraInitializeComponent runs, because every builder
 * method reads them.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using System.Windows.Forms;
using System.Data.SqlClient;
using DataAccess;
using DataAccess.RT;
using Business;
using System.Collections.Generic;
using System.Linq;
using TextAlignment = DevExpress.XtraPrinting.TextAlignment;
using BorderSide = DevExpress.XtraPrinting.BorderSide;
using ReportTemplate = DataAccess.RT.ReportTemplate;
using GroupField = DevExpress.XtraReports.UI.GroupField;

namespace ControlLibrary
{
    /// <summary>
    /// A report whose whole layout is created in code rather than in a designer, so its bands and
    /// cells exist only after one of the two data constructors has run.
    /// </summary>
    public class ReportPreview : BasePreviewReport
    {
        /// <summary>
        /// Options form supplying column captions, per-row cell colours and header field values; it
        /// is dereferenced during layout and printing, so it must not be null.
        /// </summary>
        public BaseReport2 m_reportOptionsForm;
        private XRPictureBox ReportHeaderPicture;
        private XRPictureBox ReportFooterPicture;
        private XRPictureBox PageHeaderPicture;
        private XRPictureBox PageFooterPicture;
        private ReportHeaderBand ReportHeader;
        private ReportFooterBand ReportFooter;
        private PageHeaderBand PageHeader;
        private PageFooterBand PageFooter;
        private DetailBand Detail;
        private XRLabel hReportCaption;
        private XRPageInfo PageInfo;
        private XRTableRow xrTableRowCol;
        private XRTableRow xrTableRowDet;
        private XRTableRow xrTableRowFoot;
        private XRTable xrTableCol;
        private XRTable xrTableDet;
        private XRTable xrTableFoot;
        /// <summary>
        /// Caption, detail and footer cells, indexed like the local field list built in
        /// ExtraInitializeComponent; a slot stays null when its field is skipped, such as RowNumber
        /// under grouping, so readers check for null.
        /// </summary>
        private XRTableCell[] Columns;
        private XRTableCell[] Datebind;
        private XRTableCell[] footbind;
        /// <summary>
        /// These four flags decide which optional bands are added and whether rows are numbered;
        /// the first constructor leaves them all true.
        /// </summary>
        private bool m_exRepHeader = true;
        private bool m_exFieldHeader = true;
        private bool m_exTotals = true;
        private bool m_exSerialField = true;
        DataTable table = new DataTable();
        /// <summary>
        /// List of datafelde entries that the CouponDataRow overload of AddHeaderCell scans to fill
        /// header labels by caption.
        /// </summary>
        ArrayList avilabfelde = new System.Collections.ArrayList();
        /// <summary>
        /// DataSet assigned as the report's DataSource; the bindings address the detail and footer
        /// tables inside it by their table names.
        /// </summary>
        DataSet m_DataSet = new DataSet();
        DataTable footerTable = new DataTable();
        ReportTemplate m_Template;
        /// <summary>
        /// When true, keeps the left-to-right column order even if DataAccess.BaseClass.m_RToL is
        /// set; group label and header positions still follow m_RToL alone.
        /// </summary>
        bool m_LToR = false;
        /// <summary>
        /// The one picture box placed in the MatImage detail cell; it is shared by all rows, so
        /// BeforePrint reloads its image for each row.
        /// </summary>
        XRPictureBox ItemPicture;
        double totalLate = 0;
        double pack = 15;
        /// <summary>
        /// Counter used to give each header control a distinct name such as Cell0, Cell1 and so on.
        /// </summary>
        int m_curC = 0;
        /// <summary>
        /// Vertical offset for header cells, raised by the header height each time a header item is
        /// added.
        /// </summary>
        int m_curY = 0;

        /// <summary>
        /// Expects data.Tables[0] to hold the detail rows and data.Tables[1] the footer rows; this
        /// overload always numbers the rows and keeps every band flag at its default of true.
        /// </summary>
        public ReportPreview(BaseReport2 reportOptionsForm, DataSet data, ReportTemplate template,ArrayList avilabfeld) :
            base()
        {
            this.m_reportOptionsForm = reportOptionsForm;
            this.avilabfelde = avilabfeld;
            // The table must be assigned before InitPage, which reads its row count when the
            // template asks for a custom page with automatic height.
            table = data.Tables[0];
            footerTable = data.Tables[1];
            m_Template = template;
            InitPage(m_Template.m_rotated);
            if (this.table.Columns.IndexOf("RowNumber") < 0)
            {
                this.table.Columns.Add("RowNumber", typeof(int));
            }
            // Numbers follow DefaultView order, so they reflect the current sort and filter; for
            // example, with a descending sort the first row shown gets 1. Rows hidden by the
            // filter keep whatever value they had.
            for (int rCount = 0; rCount < this.table.DefaultView.Count; rCount++)
            {
                this.table.DefaultView[rCount].Row["RowNumber"] = rCount + 1;
            }
            // Footer bindings use data members such as "Footer.<column>", so these table names
            // must not change once the bindings are created.
            this.table.TableName = "Detail";
            this.footerTable.TableName = "Footer";
            m_DataSet = data;
            this.ExtraInitializeComponent();

        }
        /// <summary>
        /// Takes the two tables separately plus the band flags; exSerialField both adds the N
        /// column and controls whether rows are numbered.
        /// </summary>
        public ReportPreview(BaseReport2 reportOptionsForm, DataTable t, DataTable f, ReportTemplate template, ArrayList avilabfeld,bool exRepHeader, bool exFieldHeader, bool exTotals,bool exSerialField,bool LToR) :
            base()
        {
            this.m_reportOptionsForm = reportOptionsForm;
            m_exRepHeader = exRepHeader;
            m_exFieldHeader = exFieldHeader;
            m_exTotals = exTotals;
            m_exSerialField = exSerialField;
            m_LToR = LToR;
            this.avilabfelde = avilabfeld;
            table = t;
            footerTable = f;
            m_Template = template;
            InitPage(m_Template.m_rotated);
            if (this.table.Columns.IndexOf("RowNumber") < 0)
            {
                this.table.Columns.Add("RowNumber", typeof(int));
            }
            // Without the serial field the RowNumber column is still added but left unfilled,
            // because ExtraInitializeComponent then never binds it.
            if (m_exSerialField)
            {
                for (int rCount = 0; rCount < this.table.DefaultView.Count; rCount++)
                {
                    this.table.DefaultView[rCount].Row["RowNumber"] = rCount + 1;
                }
            }
            this.table.TableName = "Detail";
            this.footerTable.TableName = "Footer";

            // A table that already sits in a DataSet is used through that DataSet, and the footer
            // table is not added to it.
            if (this.table.DataSet != null)
            {
                m_DataSet = this.table.DataSet;
            }
            else
            {
                // Adding the table to a DataSet gives it a new default view, so the report's
                // filter and sort are carried over to it.
                DataView view = this.table.DefaultView;
                m_DataSet.Tables.Add(this.table);
                m_DataSet.Tables.Add(this.footerTable);
                this.table.DefaultView.RowFilter = view.RowFilter;
                this.table.DefaultView.Sort = view.Sort;
            }
            this.ExtraInitializeComponent();
        }
        /// <summary>
        /// Design-time constructor: m_Template is still null here, so InitPage returns at once and
        /// no bands are built.
        /// </summary>
        public ReportPreview(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitPage(false);
        }
        /// <summary>
        /// Applies the template's paper kind and orientation to both the report and its
        /// PrintingSystem page settings; it does nothing while m_Template is null.
        /// </summary>
        public void InitPage(bool rotated)
        {
            if (m_Template == null)
                return;
            if (rotated)
            {
                // The template stores the paper kind as an integer that is cast directly to
                // System.Drawing.Printing.PaperKind.
                this.PaperKind = (PaperKind)m_Template.m_PaperKind;
                this.Landscape = true;
                this.PrintingSystem.PageSettings.Landscape = true;
            }
            else
            {
                this.PaperKind = (PaperKind)m_Template.m_PaperKind;
                this.PrintingSystem.PageSettings.Landscape = false;
                this.Landscape = false;
            }
            // Only a Custom paper kind uses the template's own width and height.
            if (PaperKind == PaperKind.Custom)
            {
                this.PageWidth = m_Template.m_CustomePageWidth;
                this.PageHeight = m_Template.m_CustomePageHeight;
                // A stored height of 0 means the page is made tall enough to hold every row at
                // once.
                if (m_Template.m_CustomePageHeight == 0)
                {
                    // One row is reserved beyond the data rows, and an empty table counts as one
                    // data row, so it yields 2.
                    int rowsCount = 1;
                    if (this.table.Rows.Count == 0)
                    {
                        rowsCount++;
                    }
                    else
                    {
                        rowsCount += this.table.Rows.Count;
                    }
                    // Example: m_RecHeight 10 gives (int)28.346 = 28; with 20 rows, rowsCount is
                    // 21, so the height is 21 * 28 = 588 plus top and bottom margins of 50 each,
                    // which is 688.
                    this.PageHeight = rowsCount * (int)(m_Template.m_RecHeight * 2.8346) + m_Template.m_TopMergin + m_Template.m_BottomMergin;
                }
            }
        }
        /// <summary>
        /// Builds every band in one pass. The field list is reversed when m_RToL is set and m_LToR
        /// is not, and then the serial RowNumber column goes last instead of first. A non-empty
        /// first grouping field yields a group header holding the caption table plus a 90-wide
        /// label and a 150-wide bound value per grouping field, and a group footer with running
        /// totals. Without grouping, those go to the page header and the report footer. Image bands
        /// take their image's height, or 0. Each footer data row becomes its own 25-high static
        /// table, placed at rowIndex * 25 + 3.
        /// </summary>
        private void ExtraInitializeComponent()
        {
            this.ReportHeaderPicture = new XRPictureBox();
            this.ReportFooterPicture = new XRPictureBox();
            this.PageHeaderPicture = new XRPictureBox();
            this.PageFooterPicture = new XRPictureBox();
            this.ReportHeader = new ReportHeaderBand();
            this.ReportFooter = new ReportFooterBand();
            this.PageHeader = new PageHeaderBand();
            this.PageFooter = new PageFooterBand();
            this.Detail = new DetailBand();
            FieldList detHeaderlist = new FieldList();
            if (DataAccess.BaseClass.m_RToL && !m_LToR)
            {
                for (int i = this.m_Template.m_FildList.Count-1; i >= 0; i--)
                {
                    detHeaderlist.Add(m_Template.m_FildList[i]);
                }
                if (m_exSerialField)
                {
                    Field serialField = new Field();
                    serialField.m_FieldCaption = "N";
                    serialField.m_FieldName = "RowNumber";
                    serialField.m_Type = System.Type.GetType("System.Int32");
                    serialField.m_Width = 60;
                    detHeaderlist.Add(serialField);
                }
            }
            else
            {
                if (m_exSerialField)
                {
                    Field serialField = new Field();
                    serialField.m_FieldCaption = "N";
                    serialField.m_FieldName = "RowNumber";
                    serialField.m_Type = System.Type.GetType("System.Int32");
                    serialField.m_Width = 60;
                    detHeaderlist.Add(serialField);
                }
                for (int i = 0; i < this.m_Template.m_FildList.Count; i++)
                {
                    detHeaderlist.Add(m_Template.m_FildList[i]);
                }
            }

            this.Margins.Top = m_Template.m_TopMergin;
            this.Margins.Bottom = m_Template.m_BottomMergin;
            this.Margins.Left = m_Template.m_LeftMergin;
            this.Margins.Right = m_Template.m_RightMergin;
            this.hReportCaption = new XRLabel();
            this.Columns = new XRTableCell[detHeaderlist.Count];
            this.Datebind = new XRTableCell[detHeaderlist.Count];
            this.footbind = new XRTableCell[detHeaderlist.Count];
            this.PageInfo = new XRPageInfo();
            this.xrTableCol = new XRTable();
            this.xrTableDet = new XRTable();
            this.xrTableDet.BeforePrint += new PrintEventHandler(xrTableDet_BeforePrint);
            this.xrTableFoot = new XRTable();
            this.xrTableRowCol = new XRTableRow();
            this.xrTableRowDet = new XRTableRow();
            this.xrTableRowFoot = new XRTableRow();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableCol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableDet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableFoot)).BeginInit();
            bool GroupByExist = false;
            if (m_Template.m_GroupingList[0].m_FieldName != "")
            {
                GroupHeaderBand gBand = new GroupHeaderBand();
                GroupFooterBand gFooter = new GroupFooterBand();
                gFooter.Height = 25;

                XRTable gHeaderTable = new XRTable();

                ((System.ComponentModel.ISupportInitialize)(gHeaderTable)).BeginInit();
                gBand.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                gBand.Height = 110;
                gBand.Name = "GroupBand" + m_Template.m_GroupingList[0].m_FieldName;
                gBand.ParentStyleUsing.UseFont = false;
                GroupField gField = new GroupField(m_Template.m_GroupingList[0].m_FieldName, DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending);
                gBand.GroupFields.Add(gField);
                gBand.Level = 0;
                if (m_Template.PageBreakAfterEmpCheck)
                {
                    gFooter.PageBreak = DevExpress.XtraReports.UI.PageBreak.BeforeBandExceptFirstEntry;
                }


                GroupByExist = true;

                if (GroupByExist)
                {
                    gBand.Controls.AddRange(new XRControl[] { xrTableCol });
                    gFooter.Controls.AddRange(new XRControl[] { xrTableFoot });
                }
                int cury = 0;
                for (int i = 0; i < this.m_Template.m_GroupingList.Count; i++)
                {
                    if (m_Template.m_GroupingList[i].m_FieldName != "")
                    {
                        int pw = this.PageWidth - (this.Margins.Left + this.Margins.Right);
                        XRLabel label = new XRLabel();
                        label.Borders = DevExpress.XtraPrinting.BorderSide.None;
                        label.BorderColor = System.Drawing.Color.Black;
                        label.BorderWidth = 1;
                        label.BackColor = System.Drawing.Color.White;
                        label.Name = "gHeaderlabel";
                        label.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                        label.ParentStyleUsing.UseBorderWidth = false;
                        if (DataAccess.BaseClass.m_RToL)
                        {
                            label.Location = new System.Drawing.Point(pw - (90 + cury), 20);
                        }
                        else
                        {
                            label.Location = new System.Drawing.Point(cury, 20);
                        }
                        label.Size = new System.Drawing.Size(90, 25);
                        label.Text = m_reportOptionsForm.GetColumnName(m_Template.m_GroupingList[i].m_FieldName);
                        gBand.Controls.Add(label);
                        cury += 90;

                        XRTable gTable = new XRTable();
                        XRTableRow gTableRow;
                        ((System.ComponentModel.ISupportInitialize)(gTable)).BeginInit();
                        gBand.Controls.AddRange(new XRControl[] { gTable });
                        gTable.BackColor = System.Drawing.Color.FromArgb(224, 214, 211);
                        gTable.BorderColor = System.Drawing.Color.FromArgb(189, 177, 183);
                        gTable.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
                        gTable.BorderWidth = 1;
                        gTable.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
                        gTable.Name = "gTable" + m_Template.m_GroupingList[i].m_FieldName;
                        gTable.ParentStyleUsing.UseBackColor = false;
                        gTable.ParentStyleUsing.UseBorderColor = false;
                        gTable.ParentStyleUsing.UseBorders = false;
                        gTable.ParentStyleUsing.UseBorderWidth = false;
                        gTable.ParentStyleUsing.UseFont = false;
                        gTable.Size = new System.Drawing.Size(150, 25);
                        if (DataAccess.BaseClass.m_RToL)
                        {
                            gTable.Location = new System.Drawing.Point(pw - (150 + cury), 20);
                        }
                        else
                        {
                            gTable.Location = new System.Drawing.Point(cury, 20);
                        }
                        gTableRow = new XRTableRow();
                        gTableRow.Name = "egTableRow";
                        gTableRow.Size = new System.Drawing.Size(150, 25);
                        cury += 150;
                        XRTableCell gHeaderCell = new XRTableCell();
                        gHeaderCell.Location = new System.Drawing.Point(0, 0);
                        gHeaderCell.BorderColor = System.Drawing.Color.Black;
                        gHeaderCell.BorderWidth = 1;
                        gHeaderCell.BackColor = System.Drawing.Color.White;
                        gHeaderCell.Name = "gHeaderCell1";
                        gHeaderCell.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                        gHeaderCell.ParentStyleUsing.UseBorderWidth = false;
                        gHeaderCell.Size = new System.Drawing.Size(150, 25);
                        gHeaderCell.DataBindings.Clear();
                        gHeaderCell.DataBindings.Add(new XRBinding("Text", table, m_Template.m_GroupingList[i].m_FieldName, ""));
                        gTableRow.Cells.Add(gHeaderCell);
                        gTable.Rows.Add(gTableRow);
                    }

                }
                 this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
                    gBand
                });
                this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
                    gFooter});
            }
            // Report Header Cells
            System.Drawing.Bitmap reportHeaderImageBitmap = null;
            try { if (m_Template.m_ReportHeaderImage != null) reportHeaderImageBitmap = new System.Drawing.Bitmap(m_Template.m_ReportHeaderImage); }
            catch (Exception ex) { ex.ToString(); }
            if (reportHeaderImageBitmap != null)
            {
                this.ReportHeader.Height = reportHeaderImageBitmap.Height;
            }
            else
            {
                this.ReportHeader.Height = 0;
            }
            this.ReportHeader.Name = "ReportHeader";
            if (reportHeaderImageBitmap != null)
            {
                this.ReportHeaderPicture.Image = reportHeaderImageBitmap;
                this.ReportHeaderPicture.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                this.ReportHeaderPicture.Size = new System.Drawing.Size(this.PageWidth - (this.Margins.Left + this.Margins.Right), reportHeaderImageBitmap.Height);
                this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
                    this.ReportHeaderPicture});
            }
            this.CalcHeaderCells();
            this.xrTableFoot.Dock = XRDockStyle.Top;
            if (!GroupByExist)
            {
                this.ReportFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
                this.xrTableFoot});
            }

            // Report Footer Cells
            System.Drawing.Bitmap reportFooterImageBitmap = null;
            try { if (m_Template.m_ReportFooterImage != null) reportFooterImageBitmap = new System.Drawing.Bitmap(m_Template.m_ReportFooterImage); }
            catch (Exception ex) { ex.ToString(); }
            int addHeight = this.xrTableFoot.Height * footerTable.Rows.Count + 5;
            if (reportFooterImageBitmap != null)
            {
                this.ReportFooter.Height = reportFooterImageBitmap.Height + addHeight;
            }
            else
            {
                this.ReportFooter.Height = addHeight;
            }
            this.ReportFooter.Name = "ReportFooter";
            if (reportFooterImageBitmap != null)
            {
                this.ReportFooterPicture.Image = reportFooterImageBitmap;
                this.ReportFooterPicture.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                this.ReportFooterPicture.Size = new System.Drawing.Size(this.PageWidth - (this.Margins.Left + this.Margins.Right), reportFooterImageBitmap.Height);
                this.ReportFooterPicture.Top = addHeight;
                this.ReportFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
                    this.ReportFooterPicture});
            }

            // Page Header Cells
            System.Drawing.Bitmap pageHeaderImageBitmap = null;
            try { if (m_Template.m_PageHeaderImage != null) pageHeaderImageBitmap = new System.Drawing.Bitmap(m_Template.m_PageHeaderImage); }
            catch (Exception ex) { ex.ToString(); }
            if (pageHeaderImageBitmap != null)
            {
                this.PageHeader.Height = pageHeaderImageBitmap.Height;
            }
            else
            {
                this.PageHeader.Height = 0;
            }
            this.PageHeader.Name = "PageHeader";
            if (pageHeaderImageBitmap != null)
            {
                this.PageHeaderPicture.Image = pageHeaderImageBitmap;
                this.PageHeaderPicture.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                this.PageHeaderPicture.Size = new System.Drawing.Size(this.PageWidth - (this.Margins.Left + this.Margins.Right), pageHeaderImageBitmap.Height);
                this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
                    this.PageHeaderPicture});
            }

            // Page Footer Cells
            System.Drawing.Bitmap pageFooterImageBitmap = null;
            try { if (m_Template.m_PageFooterImage != null) pageFooterImageBitmap = new System.Drawing.Bitmap(m_Template.m_PageFooterImage); }
            catch (Exception ex) { ex.ToString(); }
            if (pageFooterImageBitmap != null)
            {
                this.PageFooter.Height = pageFooterImageBitmap.Height;
            }
            else
            {
                this.PageFooter.Height = 0;
            }
            this.PageFooter.Name = "PageHeader";
            if (pageFooterImageBitmap != null)
            {
                this.PageFooterPicture.Image = pageFooterImageBitmap;
                this.PageFooterPicture.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                this.PageFooterPicture.Size = new System.Drawing.Size(this.PageWidth - (this.Margins.Left + this.Margins.Right), pageFooterImageBitmap.Height);
                this.PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
                    this.PageFooterPicture});
            }
            this.PageInfo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.PageInfo.Format = "{0:d}";
            this.PageInfo.Location = new System.Drawing.Point(0, 0);
            this.PageInfo.Name = "PageInfo";
            this.PageInfo.PageInfo = DevExpress.XtraPrinting.PageInfo.Number;
            int wid = this.PageWidth - this.Margins.Left - this.Margins.Right;
            this.PageInfo.Size = new System.Drawing.Size(wid, 16);
            this.PageInfo.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.PageInfo});
            if (!GroupByExist)
            {
                this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
                this.xrTableCol});
            }
            this.PageHeader.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            
            this.PageHeader.Height = this.PageHeader.Height + xrTableCol.Height;
            this.PageHeader.Name = "PageHeader";
            int defaultColW = 40;
            if (m_Template.m_RecHeight != 0) defaultColW = m_Template.m_RecHeight;
            for (int i = 0; i < detHeaderlist.Count; i++)
            {
                if (!GroupByExist || !(detHeaderlist[i].m_FieldName == "RowNumber"))
                {
                    DataColumn tabletcol = this.table.Columns[detHeaderlist[i].m_FieldName];
                    this.Columns[i] = new XRTableCell();
                    this.Columns[i].Location = new System.Drawing.Point(0, 0);
                    this.Columns[i].Name = tabletcol.ColumnName;
                    this.Columns[i].Size = new System.Drawing.Size(200, defaultColW);
                    this.Columns[i].Text = detHeaderlist[i].m_FieldCaption;
                    Columns[i].Width = detHeaderlist[i].m_Width;
                    Columns[i].Multiline = true;
                    SetFormatStyleToCell(ref this.Columns[i], detHeaderlist[i].m_HeaderFormatStyle);

                    this.Datebind[i] = new XRTableCell();
                    if (tabletcol.ColumnName == "MatImage")
                    {
                        ItemPicture = new XRPictureBox();
                        this.ItemPicture.Location = new System.Drawing.Point(0, 0);
                        this.ItemPicture.Name = tabletcol.ColumnName;
                        this.ItemPicture.ParentStyleUsing.UseFont = false;
                        this.ItemPicture.CanGrow = true;
                        this.ItemPicture.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                        this.ItemPicture.Borders = DevExpress.XtraPrinting.BorderSide.None;
                        this.ItemPicture.Size = new System.Drawing.Size(100, 100);
                        this.ItemPicture.ImageAlignment = DevExpress.XtraPrinting.ImageAlignment.MiddleCenter;
                        this.ItemPicture.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Image", table, "MatImage", "")});
                        Datebind[i].Controls.Add(ItemPicture);
                        Datebind[i].TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                    }
                    Datebind[i].Multiline = true;
                    Datebind[i].Tag = detHeaderlist[i];
                    if (tabletcol.DataType.Name.ToLower().Trim() == "datetime")
                    {
                        Datebind[i].DataBindings.Add(new XRBinding("Text", table, tabletcol.ColumnName, "{0:" + detHeaderlist[i].m_Formate + "}"));
                    }
                    else
                    {
                        string format = detHeaderlist[i].m_Formate;
                        if (detHeaderlist[i].m_DataFormatStyle != null)
                            format = (string)detHeaderlist[i].m_DataFormatStyle["ValueFormat"];
                        if (tabletcol.DataType.Name.ToLower().Trim() == "double")
                        {
                            Datebind[i].DataBindings.Add(new XRBinding("Text", table, tabletcol.ColumnName, "{0:" + format + "}"));
                        }
                        else if (tabletcol.DataType.Name.ToLower().Trim() == "boolean")
                        {
                            Datebind[i].DataBindings.Add(new XRBinding("Text", table, tabletcol.ColumnName, "{0:" + detHeaderlist[i].m_Formate + "}"));
                        }
                        else
                        {
                            Datebind[i].DataBindings.Add(new XRBinding("Text", table, tabletcol.ColumnName, ""));
                        }
                    }
                    Datebind[i].Location = new System.Drawing.Point(0, 0);
                    Datebind[i].Name = tabletcol.ColumnName;
                    Datebind[i].Size = new System.Drawing.Size(200, defaultColW);
                    Datebind[i].Width = detHeaderlist[i].m_Width;
                    SetFormatStyleToCell(ref this.Datebind[i], detHeaderlist[i].m_DataFormatStyle);
                    // ForFooter
                    if (this.m_Template.m_AutoSummary || this.m_Template.m_GroupingList[0].m_FieldName != "")
                    {
                        this.footbind[i] = new XRTableCell();
                        if (tabletcol.DataType.Name.ToLower().Trim() == "datetime")
                        {
                            this.footbind[i].DataBindings.Add(new XRBinding("Text", footerTable, "Footer." + tabletcol.ColumnName, "{0:" + detHeaderlist[i].m_FooterFormate + "}"));
                        }
                        else
                        {
                            string format = detHeaderlist[i].m_FooterFormate;
                            if (detHeaderlist[i].m_FooterFormatStyle != null)
                                format = (string)detHeaderlist[i].m_FooterFormatStyle["ValueFormat"];
                            if (tabletcol.DataType.Name.ToLower().Trim() == "double")
                            {
                                this.footbind[i].DataBindings.Add(new XRBinding("Text", footerTable, "Footer." + tabletcol.ColumnName, "{0:" + format + "}"));
                            }
                            else
                            {
                                this.footbind[i].DataBindings.Add(new XRBinding("Text", footerTable, "Footer." + tabletcol.ColumnName, ""));
                            }
                        }
                        if (detHeaderlist[i].m_FieldName == "RowNumber")
                        {
                            footbind[i].DataBindings.Clear();
                            footbind[i].Text = BaseForm.GetString("sum");
                        }
                        footbind[i].Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
                        this.footbind[i].Location = new System.Drawing.Point(0, 0);
                        footbind[i].Borders = DevExpress.XtraPrinting.BorderSide.All;
                        footbind[i].BorderColor = System.Drawing.Color.Black;
                        this.footbind[i].Name = tabletcol.ColumnName;
                        this.footbind[i].Size = new System.Drawing.Size(200, defaultColW);
                        this.footbind[i].Width = detHeaderlist[i].m_Width;
                        footbind[i].TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
                        footbind[i].Summary.Running = SummaryRunning.Group;
                        footbind[i].Summary.Func = SummaryFunc.Custom;
                        footbind[i].Summary.IgnoreNullValues = true;
                        footbind[i].SummaryCalculated += new TextFormatEventHandler(this.gHeaderCell1sum_SummaryCalculated);
                        footbind[i].SummaryGetResult += new SummaryGetResultHandler(this.gHeaderCell1sum_SummaryGetResult);
                        footbind[i].SummaryReset += new EventHandler(this.gHeaderCell1sum_SummaryReset);
                        footbind[i].SummaryRowChanged += new EventHandler(this.gHeaderCell1sum_SummaryRowChanged);
                        SetFormatStyleToCell(ref footbind[i], detHeaderlist[i].m_FooterFormatStyle);
                        this.xrTableRowFoot.Cells.Add(footbind[i]);
                    }
                    this.xrTableRowCol.Cells.Add(this.Columns[i]);
                    this.xrTableRowDet.Cells.Add(this.Datebind[i]);

                }
            }

            int rowIND = 0;
            foreach (DataRow r in footerTable.Rows)
            {
                XRTable footerTable = new XRTable();
                ((System.ComponentModel.ISupportInitialize)(footerTable)).BeginInit();
                footerTable.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
                footerTable.BorderColor = System.Drawing.Color.Black;
                footerTable.Borders = DevExpress.XtraPrinting.BorderSide.All;
                footerTable.BorderWidth = 1;
                footerTable.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
                footerTable.Location = new System.Drawing.Point(0, rowIND * 25 + 3);
                footerTable.Name = "xrTableFoot2";
                footerTable.Size = new System.Drawing.Size(this.PageWidth - (m_Template.m_LeftMergin + m_Template.m_RightMergin), 25);
                this.ReportFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
                    footerTable});
                XRTableRow row = new XRTableRow();
                row.BackColor = System.Drawing.Color.White;
                for (int i = 0; i < detHeaderlist.Count; i++)
                {
                    DataColumn tabletcol = this.table.Columns[detHeaderlist[i].m_FieldName];
                    this.footbind[i] = new XRTableCell();
                    row.Cells.Add(footbind[i]);
                    if (detHeaderlist[i].m_FieldName == "RowNumber")
                    {
                        footbind[i].DataBindings.Clear();
                    }
                    else
                    {

                        switch (r[detHeaderlist[i].m_FieldName].GetType().FullName)
                        {
                            case "System.Double":
                                double dv = (double)r[detHeaderlist[i].m_FieldName];
                                string format = detHeaderlist[i].m_FooterFormate;
                                if (detHeaderlist[i].m_FooterFormatStyle != null)
                                    format = (string)detHeaderlist[i].m_FooterFormatStyle["ValueFormat"];
                                footbind[i].Text = dv.ToString(format);
                                break;
                            case "System.Int":
                                double iv = (double)r[detHeaderlist[i].m_FieldName];
                                footbind[i].Text = iv.ToString();
                                break;
                            default:
                                footbind[i].Text = r[detHeaderlist[i].m_FieldName].ToString();
                                break;
                        }
                    }

                    footbind[i].Location = new System.Drawing.Point(0, 0);
                    footbind[i].Name = tabletcol.ColumnName;
                    footbind[i].Size = new System.Drawing.Size(200, defaultColW);
                    footbind[i].Width = detHeaderlist[i].m_Width;
                    SetFormatStyleToCell(ref footbind[i],detHeaderlist[i].m_FooterFormatStyle);

                }
                footerTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { row });
                row.Location = new System.Drawing.Point(0, 0);
                row.BorderWidth = 1;
                row.Size = new System.Drawing.Size(this.PageWidth - (m_Template.m_LeftMergin + m_Template.m_RightMergin), 25);
                ((System.ComponentModel.ISupportInitialize)(footerTable)).EndInit();
                rowIND++;
            }
            this.xrTableRowCol.BackColor = System.Drawing.Color.Khaki;
            this.xrTableRowCol.Name = "xrTableRowCol";
            this.xrTableRowCol.Size = new System.Drawing.Size(this.PageWidth - (m_Template.m_LeftMergin + m_Template.m_RightMergin), 25);
            this.xrTableRowCol.Location = new System.Drawing.Point(0, 0);
            this.xrTableRowFoot.BackColor = System.Drawing.Color.Wheat;
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrTableDet});
            this.Detail.Height = defaultColW;
            this.Detail.Name = "Detail";
            // 
            // xrTableCol
            // 
            this.xrTableCol.BackColor = System.Drawing.Color.AliceBlue;
            this.xrTableCol.BorderColor = System.Drawing.Color.FromArgb(189, 177, 183);
            this.xrTableCol.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.xrTableCol.BorderWidth = 1;
            this.xrTableCol.Dock = DevExpress.XtraReports.UI.XRDockStyle.Bottom;
            this.xrTableCol.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            if (m_Template.m_GroupingList[0].m_FieldName != "")
                this.xrTableCol.Location = new System.Drawing.Point(0, this.ReportHeader.Height + this.PageHeader.Height);
            else
                this.xrTableCol.Location = new System.Drawing.Point(0, 0);
            this.xrTableCol.Name = "xrTableCol";
            if (m_exFieldHeader)
            {
                this.xrTableCol.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
                this.xrTableRowCol});
            }
            this.xrTableCol.Size = new System.Drawing.Size(this.PageWidth - (m_Template.m_LeftMergin + m_Template.m_RightMergin), 25);
            // 
            // xrTableDet
            //
            this.xrTableDet.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.xrTableDet.BorderColor = System.Drawing.Color.FromArgb(189, 177, 183);
            this.xrTableDet.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.xrTableDet.BorderWidth = 1;
            this.xrTableDet.Dock = DevExpress.XtraReports.UI.XRDockStyle.Bottom;
            this.xrTableDet.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.xrTableDet.Location = new System.Drawing.Point(0, 0);
            this.xrTableDet.Name = "xrTableDet";
            this.xrTableDet.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRowDet});
            this.xrTableDet.Size = new System.Drawing.Size(this.PageWidth - (m_Template.m_LeftMergin + m_Template.m_RightMergin), defaultColW);
            //
            // xrTableFoot
            //
            this.xrTableFoot.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.xrTableFoot.BorderColor = System.Drawing.Color.FromArgb(189, 177, 183);
            this.xrTableFoot.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.xrTableFoot.BorderWidth = 1;
            this.xrTableFoot.Dock = DevExpress.XtraReports.UI.XRDockStyle.Bottom;
            this.xrTableFoot.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.xrTableFoot.Location = new System.Drawing.Point(0, 0);
            this.xrTableFoot.Name = "xrTableFoot";
            this.xrTableFoot.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRowFoot});
            this.xrTableFoot.Size = new System.Drawing.Size(this.PageWidth - (m_Template.m_LeftMergin + m_Template.m_RightMergin), 25);
            // 
            // xrTableRowDet
            // 
            this.xrTableRowDet.Location = new System.Drawing.Point(0, 0);
            this.xrTableRowDet.BorderWidth = 1;
            this.xrTableRowDet.Size = new System.Drawing.Size(this.PageWidth - (m_Template.m_LeftMergin + m_Template.m_RightMergin), defaultColW);
            // 
            // xrTableRowFoot
            // 
            this.xrTableRowFoot.Location = new System.Drawing.Point(0, 0);
            this.xrTableRowFoot.BorderWidth = 1;
            this.xrTableRowFoot.Size = new System.Drawing.Size(this.PageWidth - (m_Template.m_LeftMergin + m_Template.m_RightMergin), 25);
            // Bands
            if (m_exFieldHeader) this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { this.PageHeader });
            // Report Header Cells
            if (m_exRepHeader) this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { this.ReportHeader });
            // Detail
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { this.Detail });
            // Report Footer Cells
            if (m_exTotals)
            {
                this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { this.ReportFooter });
                this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { this.PageFooter });
            }
            this.DataSource = m_DataSet;
            ((System.ComponentModel.ISupportInitialize)(this.xrTableCol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableDet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableFoot)).EndInit();
        }

        /// <summary>
        /// Maps the stored alignment code onto a 3x3 grid read row by row, so 0 is TopLeft, 4 is
        /// MiddleCenter and 8 is BottomRight, followed by the three justify codes 9 to 11; any
        /// other value returns MiddleCenter.
        /// </summary>
        public static TextAlignment GetTextAlignment(int al)
        {
            switch (al)
            {
                case 0:
                    return TextAlignment.TopLeft;
                case 1:
                    return TextAlignment.TopCenter;
                case 2:
                    return TextAlignment.TopRight;
                case 3:
                    return TextAlignment.MiddleLeft;
                case 4:
                    return TextAlignment.MiddleCenter;
                case 5:
                    return TextAlignment.MiddleRight;

                case 6:
                    return TextAlignment.BottomLeft;
                case 7:
                    return TextAlignment.BottomCenter;
                case 8:
                    return TextAlignment.BottomRight;
                case 9:
                    return TextAlignment.TopJustify;
                case 10:
                    return TextAlignment.MiddleJustify;
                case 11:
                    return TextAlignment.BottomJustify;
                default:
                    return TextAlignment.MiddleCenter;
            }
        }

        /// <summary>
        /// Runs for every detail row; because one set of Datebind cells is reused for all rows,
        /// each branch must reset the colours, otherwise a row would inherit the previous row's
        /// colours.
        /// </summary>
        void xrTableDet_BeforePrint(object sender, PrintEventArgs e)
        {
            DataRowView dr = (DataRowView)GetCurrentRow();
            if (dr == null)
                return;

            // A non-null CellFormat from the options form colours the row; null falls back to
            // white on black.
            BaseReport2.CellFormat cf = m_reportOptionsForm.GetCellFormat(dr);
            if (cf != null)
            {
                for (int i = 0; i < Datebind.Length; i++)
                {
                    if (Datebind[i] != null)
                    {
                        // Each detail cell's Tag holds its Field (set when the cell is built), and
                        // a field with its own data style keeps that style instead of the row
                        // colours.
                        Field f = (Field)Datebind[i].Tag;
                        if (f.m_DataFormatStyle != null)
                        {
                            SetFormatStyleToCell(ref Datebind[i], f.m_DataFormatStyle);
                        }
                        else
                        {
                            Datebind[i].BackColor = cf.BackColor;
                            Datebind[i].ForeColor = cf.ForeColor;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < Datebind.Length; i++)
                {
                    if (Datebind[i] != null)
                    {
                        Field f = (Field)Datebind[i].Tag;
                        if (f.m_DataFormatStyle != null)
                        {
                            SetFormatStyleToCell(ref Datebind[i], f.m_DataFormatStyle);
                        }
                        else
                        {
                            Datebind[i].BackColor = System.Drawing.Color.White;
                            Datebind[i].ForeColor = System.Drawing.Color.Black;
                        }
                    }
                }
            }
            // The MatImage column holds image bytes; a null value clears the picture so the
            // previous row's image does not show.
            if (dr.Row.Table.Columns.Contains("MatImage"))
            {
                if (ItemPicture != null)
                {
                    if (!dr.Row.IsNull("MatImage"))
                    {
                        System.IO.MemoryStream ms = new System.IO.MemoryStream((byte[])dr["MatImage"]);
                        ItemPicture.Image = Image.FromStream(ms);
                    }
                    else
                    {
                        ItemPicture.Image = null;
                    }
                }
            }

        }
        /// <summary>
        /// Adds the current row's value to the double kept in the cell's Tag, using the cell name
        /// as the column name. The unboxing expects SummaryReset to have stored 0.0 first; any
        /// exception, including a failed cast or parse, is caught and the row is left out of the
        /// total.
        /// </summary>
        void gHeaderCell1sum_SummaryRowChanged(object sender, EventArgs e)
        {
            XRTableCell headerCell = (XRTableCell)(sender);
            try
            {
                double value = (double)headerCell.Tag;
                string fieldName = headerCell.Name;
                Field f = m_Template.m_FildList[m_Template.m_FildList.GetFielIndex(fieldName)];
                // Numeric columns are added as they are; the string branches below apply only to
                // string columns, so a column goes through at most one kind of parsing.
                if ((table.Columns[fieldName].DataType.Name.ToLower().Trim() == "double")
                    || (table.Columns[fieldName].DataType.Name.ToLower().Trim() == "int")
                    || (table.Columns[fieldName].DataType.Name.ToLower().Trim() == "int32"))
                {
                    object rowValue = base.GetCurrentColumnValue(fieldName);
                    if (rowValue != DBNull.Value)
                    {
                        value += Convert.ToDouble(rowValue);
                        headerCell.Tag = value;
                    }
                }
                // Text in hour form is converted to a number of hours by
                // BaseReport.GetDoubleHourFormat before it is added, and SummaryGetResult converts
                // it back.
                if ((f.m_ParamValueType == 0) // Sum
                    && (table.Columns[fieldName].DataType.Name.ToLower().Trim() == "string"))
                {
                    object rowValue = base.GetCurrentColumnValue(fieldName);
                    if (rowValue != DBNull.Value)
                    {
                        value += BaseReport.GetDoubleHourFormat((string)rowValue);
                        headerCell.Tag = value;
                    }
                }
                // Each string is parsed as an integer; for example, values "3" and "4" give a
                // total of 7, while text that is not a whole number throws and is skipped.
                if ((f.m_ParamValueType == 1) // Count
                    && (table.Columns[fieldName].DataType.Name.ToLower().Trim() == "string"))
                {
                    object rowValue = base.GetCurrentColumnValue(fieldName);
                    if (rowValue != DBNull.Value)
                    {
                        value += int.Parse((string)rowValue);
                        headerCell.Tag = value;
                    }
                }
                if ((f.m_ParamValueType == 2) // count as Double
                    && (table.Columns[fieldName].DataType.Name.ToLower().Trim() == "string"))
                {
                    object rowValue = base.GetCurrentColumnValue(fieldName);
                    if (rowValue != DBNull.Value)
                    {
                        value += double.Parse((string)rowValue);
                        headerCell.Tag = value;
                    }
                }
            }
            catch (Exception ex) { ex.ToString(); }
        }
        /// <summary>
        /// Stores 0.0 as a boxed double, because the other handlers unbox Tag as double and a boxed
        /// int would make that cast fail.
        /// </summary>
        void gHeaderCell1sum_SummaryReset(object sender, EventArgs e)
        {
            XRTableCell headerCell = (XRTableCell)(sender);
            headerCell.Tag = 0.0;
        }
        /// <summary>
        /// Formats the running total by column type: doubles as "0.00" (1234.5 gives 1234.50),
        /// integers through Convert.ToInt32, which rounds half to even so 2.5 gives 2, and hour
        /// totals through BaseReport.GetHourFormat. Any failure yields an empty string. Setting
        /// Handled makes the report show this Result.
        /// </summary>
        void gHeaderCell1sum_SummaryGetResult(object sender, SummaryGetResultEventArgs e)
        {
            XRTableCell headerCell = (XRTableCell)(sender);
            try
            {
                e.Result = "";
                double value = (double)headerCell.Tag;
                string fieldName = headerCell.Name;
                Field f = m_Template.m_FildList[m_Template.m_FildList.GetFielIndex(headerCell.Name)];
                if (table.Columns[fieldName].DataType.Name.ToLower().Trim() == "double")
                {
                    e.Result = value.ToString("0.00");
                }
                if ((table.Columns[fieldName].DataType.Name.ToLower().Trim() == "int") || (table.Columns[fieldName].DataType.Name.ToLower().Trim() == "int32"))
                {
                    e.Result = Convert.ToInt32(value).ToString();
                }
                if ((f.m_ParamValueType == 0) && (table.Columns[fieldName].DataType.Name.ToLower().Trim() == "string"))
                {
                    e.Result = BaseReport.GetHourFormat(value);
                }
                if ((f.m_ParamValueType == 1) && (table.Columns[fieldName].DataType.Name.ToLower().Trim() == "string"))
                {
                    e.Result = Convert.ToInt32(value).ToString();
                }
                if ((f.m_ParamValueType == 2) && (table.Columns[fieldName].DataType.Name.ToLower().Trim() == "string"))
                {
                    e.Result = value.ToString("0.00");
                }
            }
            catch 
            {
                e.Result = "";
            }
            e.Handled = true;
        }
        void gHeaderCell1sum_SummaryCalculated(object sender, TextFormatEventArgs e)
        {
        }

        /// <summary>
        /// Places a simple header item on a grid of 120-wide, 25-high cells at row offset m_curY.
        /// For right-to-left pages x is counted from the right edge; for example, page width 827,
        /// margins 50 and 50, m_colNum 2 and m_colCount 3 give 827 - 240 - 100 = 487, minus 240 =
        /// 247, for a label 360 wide.
        /// </summary>
        private void AddHeaderCell(HeaderItem item)
        {
            XRLabel label = new XRLabel();
            label.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            if (DataAccess.BaseClass.m_RToL)
            {
                int lc = this.PageSize.Width - (item.m_colNum * 120) - this.Margins.Left - this.Margins.Right;
                if(item.m_colCount>1)
                {
                    lc -= (item.m_colCount - 1) * 120;
                }
                label.Location = new Point(lc, m_curY);
            }
            else
            {
                label.Location = new Point((item.m_colNum * 120) + this.Margins.Left, m_curY);
            }
                label.Name = "Cell" + (m_curC++).ToString();
                label.ParentStyleUsing.UseFont = false;
            if (item.m_colCount > 1)
            {
                label.Size = new System.Drawing.Size(item.m_colCount*120, 25);
            }
            else
            {
                label.Size = new System.Drawing.Size(120, 25);
            }
            label.TextAlignment = TextAlignment.MiddleRight;
            label.Borders = DevExpress.XtraPrinting.BorderSide.None;
            label.BorderColor = System.Drawing.Color.Black;
            label.BackColor = System.Drawing.Color.White;
            label.BorderWidth = 1;
            // A null value type is treated as a string; DateTime and Double values use the item's
            // format, and any other type leaves the label empty.
            if (item.m_valueType == null || item.m_valueType == System.Type.GetType("System.String"))
            {                
                label.Text = (string)item.m_value;
            }
            else if (item.m_valueType == System.Type.GetType("System.DateTime"))
            {
                label.Text = ((DateTime)item.m_value).ToString(item.m_format); 
            }
            else if (item.m_valueType == System.Type.GetType("System.Int32"))
            {
                label.Text = ((int)item.m_value).ToString();
            }
            else if (item.m_valueType == System.Type.GetType("System.Double"))
            {
                label.Text = ((double)item.m_value).ToString(item.m_format);
            }
            this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
                label});
        }
        /// <summary>
        /// Adds one designed header element. The header band takes the design's page height, and
        /// m_curY grows by the height the band had before. In right-to-left mode ob.X is used as it
        /// is; otherwise x is mirrored as page width - X - W - margins. For example, 827 - 100 -
        /// 200 - 50 - 50 = 427.
        /// </summary>
        private void AddHeaderCell(CouponDataRow ob,disghnclass disin)
        {

            m_curY += this.ReportHeader.Height;
            this.ReportHeader.Height = disin.Pagehieght;
            if (ob.Type != 2)
            {
                XRPictureBox ImgpictureH = new XRPictureBox();
                XRLabel label = new XRLabel();
                label.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
                if (DataAccess.BaseClass.m_RToL)
                {
                    label.Location = new Point(ob.X, ob.Y);

                }
                else
                {
                    label.Location = new Point(this.PageSize.Width - ob.X - ob.W - this.Margins.Left - this.Margins.Right, ob.Y);
                }
                // The font size is truncated to a whole number of points, so 9.5 becomes 9.
                label.Font = new Font(ob.FontName, (int)ob.FontSiza, FontStyle.Regular, GraphicsUnit.Point, (byte)204);

                label.Name = "Cell" + (m_curC++).ToString();
                label.ParentStyleUsing.UseFont = false;
                label.Size = new System.Drawing.Size(ob.W, ob.H);
                label.TextAlignment = GetTextAlignment(ob.TextAlign);
                label.Borders = DevExpress.XtraPrinting.BorderSide.None;
                // Each border flag equal to 1 is added to the set, so any combination of sides can
                // appear.
                label.Borders = ob.BorderTop == 1 ? label.Borders | BorderSide.Top : label.Borders;
                label.Borders = ob.BorderBottom == 1 ? label.Borders | BorderSide.Bottom : label.Borders;
                label.Borders = ob.BorderLeft == 1 ? label.Borders | BorderSide.Left : label.Borders;
                label.Borders = ob.BorderRight == 1 ? label.Borders | BorderSide.Right : label.Borders;

                label.BackColor = Color.FromArgb(ob.BackColor);
                label.BorderWidth = ob.BorderWidth;
                // An empty field name shows the fixed text; otherwise the label text comes from
                // the avilabfelde entry whose Name equals a fixed caption for that field. The last
                // match wins, and no match leaves the label empty.
                if (ob.FieldName == "")
                {
                    label.Text = ob.StrValue;
                }
                else
                {

                    if (ob.FieldName == "EmpName")
                    {
                        for (int i = 0; i < avilabfelde.Count; i++)
                        {
                            if (((datafelde)avilabfelde[i]).Name == "اسم الموظف")
                            {
                                label.Text = ((datafelde)avilabfelde[i]).Feldname;
                            }
                        }
                    }
                    if (ob.FieldName == "Attendancesys")
                    {
                        for (int i = 0; i < avilabfelde.Count; i++)
                        {
                            if (((datafelde)avilabfelde[i]).Name == "نظام الدوام")
                            {
                                label.Text = ((datafelde)avilabfelde[i]).Feldname;
                            }
                        }
                    }
                    if (ob.FieldName == "Calctemp")
                    {
                        for (int i = 0; i < avilabfelde.Count; i++)
                        {
                            if (((datafelde)avilabfelde[i]).Name == "نمط حساب النتائج")
                            {
                                label.Text = ((datafelde)avilabfelde[i]).Feldname;
                            }
                        }
                    }
                    if (ob.FieldName == "TimeState")
                    {
                        for (int i = 0; i < avilabfelde.Count; i++)
                        {
                            if (((datafelde)avilabfelde[i]).Name == "حالات الدوام")
                            {
                                label.Text = ((datafelde)avilabfelde[i]).Feldname;
                            }
                        }
                    }
                    if (ob.FieldName == "fromnum")
                    {
                        for (int i = 0; i < avilabfelde.Count; i++)
                        {
                            if (((datafelde)avilabfelde[i]).Name == "من رقم")
                            {
                                label.Text = ((datafelde)avilabfelde[i]).Feldname;
                            }
                        }
                    }
                    if (ob.FieldName == "Tonum")
                    {
                        for (int i = 0; i < avilabfelde.Count; i++)
                        {
                            if (((datafelde)avilabfelde[i]).Name == "إلى رقم")
                            {
                                label.Text = ((datafelde)avilabfelde[i]).Feldname;
                            }
                        }
                    }
                    if (ob.FieldName == "Loantype")
                    {
                        for (int i = 0; i < avilabfelde.Count; i++)
                        {
                            if (((datafelde)avilabfelde[i]).Name == "نوع القرض")
                            {
                                label.Text = ((datafelde)avilabfelde[i]).Feldname;
                            }
                        }
                    }
                    if (ob.FieldName == "MonthName")
                    {
                        for (int i = 0; i < avilabfelde.Count; i++)
                        {
                            if (((datafelde)avilabfelde[i]).Name == "اسم الشهر")
                            {
                                label.Text = ((datafelde)avilabfelde[i]).Feldname;
                            }
                        }
                    }
                    if (ob.FieldName == "FromDate")
                    {
                        for (int i = 0; i < avilabfelde.Count; i++)
                        {
                            if (((datafelde)avilabfelde[i]).Name == "من تاريخ")
                            {
                                label.Text = ((datafelde)avilabfelde[i]).Feldname;
                            }
                        }
                    }
                    if (ob.FieldName == "ToDate")
                    {
                        for (int i = 0; i < avilabfelde.Count; i++)
                        {
                            if (((datafelde)avilabfelde[i]).Name == "إلى تاريخ")
                            {
                                label.Text = ((datafelde)avilabfelde[i]).Feldname;
                            }
                        }
                    }
                    if (ob.FieldName == "EmpDept")
                    {
                        for (int i = 0; i < avilabfelde.Count; i++)
                        {
                            if (((datafelde)avilabfelde[i]).Name == "اسم القسم")
                            {
                                label.Text = ((datafelde)avilabfelde[i]).Feldname;
                            }
                        }
                    }
                    if (ob.FieldName == "Date")
                    {
                        for (int i = 0; i < avilabfelde.Count; i++)
                        {
                            if (((datafelde)avilabfelde[i]).Name == "التاريخ")
                            {
                                label.Text = ((datafelde)avilabfelde[i]).Feldname;
                            }
                        }
                    }

                }
                this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
                label});
            }
            // Type 2 elements are pictures loaded from the element's bytes, drawn stretched with a
            // full black border.
            if (ob.Type == 2)
            {
                m_curY += this.ReportHeader.Height;
                this.ReportHeader.Height = disin.Pagehieght;
                XRPictureBox pictureH = new XRPictureBox();
                pictureH = new XRPictureBox();
                pictureH.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
                if (DataAccess.BaseClass.m_RToL)
                {
                    pictureH.Location = new Point(ob.X, ob.Y);
                }
                else
                {
                    pictureH.Location = new Point(this.PageSize.Width - ob.X - ob.W - this.Margins.Left - this.Margins.Right, ob.Y);
                }

                pictureH.Name = "Cell" + (m_curC++).ToString();
                pictureH.ParentStyleUsing.UseFont = false;
                if (ob.image != null)
                {
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(ob.image);
                    pictureH.Image = Image.FromStream(ms);
                }
                pictureH.CanGrow = true;
                pictureH.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                pictureH.Size = new System.Drawing.Size(ob.W, ob.H);
                pictureH.TextAlignment = TextAlignment.MiddleRight;
                pictureH.Borders = DevExpress.XtraPrinting.BorderSide.All;
                pictureH.BorderColor = System.Drawing.Color.Black;
                pictureH.BackColor = System.Drawing.Color.White;
                pictureH.BorderWidth = 1;
                pictureH.Text = ob.StrValue;
                this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
                pictureH});
            }

        }
        /// <summary>
        /// Adds a designed header element wrapped in CouponObjectData. PagesCount and PageNumber
        /// become XRPageInfo controls with empty text. Other fields are filled from the clock, the
        /// current user or the options form. Type 2 elements become pictures.
        /// </summary>
        private void AddHeaderCell(CouponObjectData ob, disghnclass disin)
        {
            m_curY += this.ReportHeader.Height;
            this.ReportHeader.Height = disin.Pagehieght;
            XRPageInfo label;
            if (ob.CouD.Type != 2)
            {
                if (ob.CouD.FieldName == "PagesCount" || ob.CouD.FieldName == "PageNumber")
                {
                    XRPictureBox ImgpictureH = new XRPictureBox();
                    label = new XRPageInfo();
                    label.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
                    if (DataAccess.BaseClass.m_RToL)
                    {
                        label.Location = new Point(ob.CouD.X, ob.CouD.Y);

                    }
                    else
                    {
                        label.Location = new Point(this.PageSize.Width - ob.CouD.X - ob.CouD.W - this.Margins.Left - this.Margins.Right, ob.CouD.Y);
                    }
                    label.Font = new Font(ob.CouD.FontName, (int)ob.CouD.FontSiza, FontStyle.Regular, GraphicsUnit.Point, (byte)204);

                    label.Name = "Cell" + (m_curC++).ToString();
                    label.ParentStyleUsing.UseFont = false;
                    label.Size = new System.Drawing.Size(ob.CouD.W, ob.CouD.H);
                    label.TextAlignment = GetTextAlignment(ob.CouD.TextAlign);
                    label.Borders = DevExpress.XtraPrinting.BorderSide.None;
                    label.Borders = ob.CouD.BorderTop == 1 ? label.Borders | BorderSide.Top : label.Borders;
                    label.Borders = ob.CouD.BorderBottom == 1 ? label.Borders | BorderSide.Bottom : label.Borders;
                    label.Borders = ob.CouD.BorderLeft == 1 ? label.Borders | BorderSide.Left : label.Borders;
                    label.Borders = ob.CouD.BorderRight == 1 ? label.Borders | BorderSide.Right : label.Borders;
                    label.BackColor = Color.FromArgb(ob.CouD.BackColor);
                    label.BorderWidth = ob.CouD.BorderWidth;
                    label.Text = "";
                    this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
                label});
                }
                else
                {
                    XRPictureBox ImgpictureH = new XRPictureBox();
                    XRLabel label1 = new XRLabel();
                    label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
                    if (DataAccess.BaseClass.m_RToL)
                    {
                        label1.Location = new Point(ob.CouD.X, ob.CouD.Y);

                    }
                    else
                    {
                        label1.Location = new Point(this.PageSize.Width - ob.CouD.X - ob.CouD.W - this.Margins.Left - this.Margins.Right, ob.CouD.Y);
                    }
                    label1.Font = new Font(ob.CouD.FontName, (int)ob.CouD.FontSiza, FontStyle.Regular, GraphicsUnit.Point, (byte)204);

                    label1.Name = "Cell" + (m_curC++).ToString();
                    label1.ParentStyleUsing.UseFont = false;
                    label1.Size = new System.Drawing.Size(ob.CouD.W, ob.CouD.H);
                    label1.TextAlignment = GetTextAlignment(ob.CouD.TextAlign);
                    label1.Borders = DevExpress.XtraPrinting.BorderSide.None;
                    label1.Borders = ob.CouD.BorderTop == 1 ? label1.Borders | BorderSide.Top : label1.Borders;
                    label1.Borders = ob.CouD.BorderBottom == 1 ? label1.Borders | BorderSide.Bottom : label1.Borders;
                    label1.Borders = ob.CouD.BorderLeft == 1 ? label1.Borders | BorderSide.Left : label1.Borders;
                    label1.Borders = ob.CouD.BorderRight == 1 ? label1.Borders | BorderSide.Right : label1.Borders;
                    label1.BackColor = Color.FromArgb(ob.CouD.BackColor);
                    label1.BorderWidth = ob.CouD.BorderWidth;
                    if (ob.CouD.FieldName == "")
                    {
                        label1.Text = ob.CouD.StrValue;
                    }
                    else
                    {
                        string Fieldname = ob.CouD.FieldName;
                        string v = "";
                        // The date and time are read once, when the layout is built, not when each
                        // page prints.
                        if (Fieldname == "PrintingDate")
                        {
                            v = System.DateTime.Now.ToShortDateString();
                        }
                        if (Fieldname == "PrintingTime")
                        {
                            v = System.DateTime.Now.ToShortTimeString();
                        }
                        if (Fieldname == "CurrentUser")
                        {
                            v = DataAccess.BaseClass.GetCurrentUserInfo().m_Name;
                        }
                        if (Fieldname == "CurrentUserCode")
                        {
                            // The user's code is looked up in the Users table by the current
                            // user's Guid; a missing row gives an empty string.
                            DataRow user = DbTools.GetRecDataRow("Users", DataAccess.BaseClass.GetCurrentUserInfo().m_Guid);
                            v = user == null ? "" : user["Number"].ToString();
                        }
                        // An empty result, for example a current user with a blank name, falls
                        // through to getHeaderFieldValue instead of printing nothing.
                        if (v != "")
                        {
                            label1.Text = v;
                        }
                        else
                        {
                            label1.Text = m_reportOptionsForm.getHeaderFieldValue(ob.CouD);
                        }
                    }
                    this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
                label1});
                }

            }
            if (ob.CouD.Type == 2)
            {
                m_curY += this.ReportHeader.Height;
                this.ReportHeader.Height = disin.Pagehieght;
                XRPictureBox pictureH = new XRPictureBox();
                pictureH = new XRPictureBox();
                pictureH.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
                if (DataAccess.BaseClass.m_RToL)
                {
                    pictureH.Location = new Point(ob.CouD.X, ob.CouD.Y);
                }
                else
                {
                    pictureH.Location = new Point(this.PageSize.Width - ob.CouD.X - ob.CouD.W - this.Margins.Left - this.Margins.Right, ob.CouD.Y);
                }

                pictureH.Name = "Cell" + (m_curC++).ToString();
                pictureH.ParentStyleUsing.UseFont = false;
                if (ob.CouD.image != null)
                {
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(ob.CouD.image);
                    pictureH.Image = Image.FromStream(ms);
                }
                pictureH.CanGrow = true;
                pictureH.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                pictureH.Size = new System.Drawing.Size(ob.CouD.W, ob.CouD.H);
                pictureH.TextAlignment = TextAlignment.MiddleRight;
                // Each set flag replaces Borders rather than adding to it, so only the last side
                // checked survives; for example, Left and Bottom both set give only Bottom. With
                // no flag set, the default borders stay.
                if (ob.CouD.BorderLeft == 1)
                {
                    pictureH.Borders = DevExpress.XtraPrinting.BorderSide.Left;
                }
                if (ob.CouD.BorderRight == 1)
                {
                    pictureH.Borders = DevExpress.XtraPrinting.BorderSide.Right;
                }
                if (ob.CouD.BorderTop == 1)
                {
                    pictureH.Borders = DevExpress.XtraPrinting.BorderSide.Top;
                }
                if (ob.CouD.BorderBottom == 1)
                {
                    pictureH.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
                }
                pictureH.BorderColor = System.Drawing.Color.Black;
                pictureH.BackColor = System.Drawing.Color.White;
                pictureH.BorderWidth = 1;
                pictureH.Text = ob.CouD.StrValue;
                this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
                pictureH});
            }

        }
        /// <summary>
        /// Chooses between two header sources. Without a designed layout, simple items are stacked
        /// in 25-high rows numbered from 1: with no header image, items on rows 1, 1, 2 and 4 grow
        /// the band to 25, 50 and then 100. With a designed layout, each element is tried first
        /// with the CouponObjectData overload.
        /// </summary>
        private void CalcHeaderCells()
        {
            if (m_Template.m_HeaderDesigne == null || m_Template.m_HeaderDesigne.Obdesign == null || m_Template.m_HeaderDesigne.Obdesign.Count == 0)
            {

                int curY = this.ReportHeader.Height;
                m_curY += this.ReportHeader.Height;
                int previousRow = 0;
                for (int i = 0; i < m_Template.m_HeaderItems.Count; i++)
                {
                    if (m_Template.m_HeaderItems[i].m_rowNum > previousRow)
                    {
                        ReportHeader.Height += (m_Template.m_HeaderItems[i].m_rowNum - previousRow) * 25;
                        previousRow = m_Template.m_HeaderItems[i].m_rowNum;
                    }
                    // Rows are 1-based and placed below any header image: curY is the band height
                    // before the items were added.
                    m_curY = curY + 25 * (m_Template.m_HeaderItems[i].m_rowNum - 1);
                    this.AddHeaderCell(m_Template.m_HeaderItems[i]);
                }
            }
            else
            {
                for (int i = 0; i < m_Template.m_HeaderDesigne.Obdesign.Count; i++)
                {
                    try
                    {     
                        this.AddHeaderCell(m_Template.m_HeaderDesigne.Obdesign[i],m_Template.m_HeaderDesigne);
                    }
                    catch
                    {
                        // If the CouponObjectData overload throws, the element's CouD data is
                        // passed to the CouponDataRow overload, which has no page-number, date or
                        // user fields.
                        this.AddHeaderCell(m_Template.m_HeaderDesigne.Obdesign[i].CouD, m_Template.m_HeaderDesigne);
                    }
                }
            }
        }
        /// <summary>
        /// Applies an optional format-style row with the columns Font, Border, BorderColor,
        /// BorderWidth, TextAlign, BackColor and ForeColor. A null row or a null column gives the
        /// defaults: the template font, all borders, black width-1 borders, MiddleCenter, and black
        /// text on white.
        /// </summary>
        private void SetFormatStyleToCell(ref XRTableCell cell, DataRow formatStyle)
        {
            if ((formatStyle != null) && (!formatStyle.IsNull("Font"))
                && ((string)formatStyle["Font"] != ""))
            {
                try{
                System.Drawing.FontConverter fontConverter = new FontConverter();
                // The font string is parsed by FontConverter; text that cannot be parsed throws,
                // is caught, and leaves the cell's current font.
                Font font = fontConverter.ConvertFromString((string)formatStyle["Font"]) as Font;
                cell.Font = font;
                }
                catch{}
            }
            else
            {
                cell.Font = m_Template.m_Font;
            }
            // A value of 0 counts as unset for Border, TextAlign, BackColor and ForeColor, so code
            // 0 (TopLeft) cannot be chosen here and becomes MiddleCenter. BorderColor and
            // BorderWidth accept 0.
            if ((formatStyle != null) && (!formatStyle.IsNull("Border")) && ((int)formatStyle["Border"] != 0))
                cell.Borders = (DevExpress.XtraPrinting.BorderSide)((int)formatStyle["Border"]);
            else
                cell.Borders = DevExpress.XtraPrinting.BorderSide.All;
            if ((formatStyle != null) && (!formatStyle.IsNull("BorderColor")))
                cell.BorderColor = Color.FromArgb((int)formatStyle["BorderColor"]);
            else
                cell.BorderColor = System.Drawing.Color.Black;
            if ((formatStyle != null) && (!formatStyle.IsNull("BorderWidth")))
                cell.BorderWidth = (int)formatStyle["BorderWidth"];
            else
                cell.BorderWidth = 1;
            if ((formatStyle != null) && (!formatStyle.IsNull("TextAlign")) && ((int)formatStyle["TextAlign"] != 0))
                cell.TextAlignment =  GetTextAlignment((int)formatStyle["TextAlign"]);
            else
                cell.TextAlignment = TextAlignment.MiddleCenter;
            if ((formatStyle != null) && (!formatStyle.IsNull("BackColor")) && ((int)formatStyle["BackColor"] != 0))
                cell.BackColor = Color.FromArgb((int)formatStyle["BackColor"]);
            else
                cell.BackColor = System.Drawing.Color.White;
            if ((formatStyle != null) && (!formatStyle.IsNull("ForeColor")) && ((int)formatStyle["ForeColor"] != 0))
                cell.ForeColor = Color.FromArgb((int)formatStyle["ForeColor"]);
            else
                cell.ForeColor = System.Drawing.Color.Black;
        }
        /// <summary>
        /// Format provider that prints one of two fixed strings for a boolean-like argument and
        /// ignores the format string.
        /// </summary>
        private class BooleanFormatter : System.IFormatProvider, ICustomFormatter
        {

            #region IFormatProvider Members

            private string trueString;
            private string falseString;

            public BooleanFormatter(string trueString, string falseString)
            {
                this.trueString = trueString;
                this.falseString = falseString;
            }

            /// <summary>
            /// Returns itself for every requested type, so it acts as its own ICustomFormatter.
            /// </summary>
            public object GetFormat(Type type)
            {
                return this;
            }


            /// <summary>
            /// Convert.ToBoolean turns null into false, so null prints falseString; a string other
            /// than "True" or "False" throws FormatException.
            /// </summary>
            public string Format(string formatString, object arg, IFormatProvider formatProvider)
            {
                if (Convert.ToBoolean(arg))
                    return trueString;
                else
                    return falseString;
            }

            #endregion
        }
    }
}
