// Stand-in for DevExpress.XtraPrinting, part of a commercial report renderer that can't be had here:
// only the enums, options and page settings this program uses. The report rendering lives in XtraReport.cs.
using System.Text;

namespace DevExpress.XtraPrinting
{
    /// <summary>Where text sits in a control; the program stores it as the codes 0 to 11 in this order.</summary>
    public enum TextAlignment
    {
        TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight,
        BottomLeft, BottomCenter, BottomRight, TopJustify, MiddleJustify, BottomJustify
    }

    /// <summary>
    /// Borders drawn around a control. The bit values are those of the program's stored format styles
    /// (1 top, 2 bottom, 4 right, 8 left), which it casts straight to this type.
    /// </summary>
    [System.Flags]
    public enum BorderSide { None = 0, Top = 1, Bottom = 2, Right = 4, Left = 8, All = 15 }

    public enum ImageSizeMode { Normal, StretchImage }

    public enum ImageAlignment { Default, MiddleCenter }

    /// <summary>What a page-info control shows.</summary>
    public enum PageInfo { None, Number }

    /// <summary>Separator and encoding of a CSV export.</summary>
    public class CsvExportOptions
    {
        public CsvExportOptions(string separator, Encoding encoding)
        {
            Separator = separator;
            Encoding = encoding;
        }
        public string Separator { get; set; }
        public Encoding Encoding { get; set; }
    }

    /// <summary>The printing side of a report; its page settings share the report's orientation.</summary>
    public class PrintingSystemBase
    {
        public PrintingSystemBase(XtraReports.UI.XtraReport report)
        {
            PageSettings = new XtraPageSettings(report);
        }
        public XtraPageSettings PageSettings { get; private set; }
    }

    public class XtraPageSettings
    {
        private readonly XtraReports.UI.XtraReport m_Report;
        public XtraPageSettings(XtraReports.UI.XtraReport report)
        {
            m_Report = report;
        }
        public bool Landscape
        {
            get { return m_Report.Landscape; }
            set { m_Report.Landscape = value; }
        }
    }
}
