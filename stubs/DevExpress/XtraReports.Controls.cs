// Stand-in for the controls and bands of DevExpress.XtraReports.UI, part of a commercial report renderer
// that can't be had here: only the members this program calls. XtraReport.cs lays them out and exports them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public enum XRDockStyle { None, Top, Bottom, Fill }
    public enum XRColumnSortOrder { None, Ascending, Descending }
    public enum PageBreak { None, BeforeBandExceptFirstEntry }
    /// <summary>Scope of a summary: None turns the summary off, Group restarts it at each group.</summary>
    public enum SummaryRunning { None, Group }
    /// <summary>Custom: the result comes from the SummaryReset, SummaryRowChanged and SummaryGetResult events.</summary>
    public enum SummaryFunc { Custom }

    /// <summary>Which styles a control takes from its parent instead of its own.</summary>
    public class StyleUsage
    {
        public bool UseFont = true;
        public bool UseBorders = true;
        public bool UseBorderWidth = true;
        public bool UseBorderColor = true;
        public bool UseBackColor = true;
    }

    /// <summary>Fills one property of a control (Text or Image) from a column of the data source.</summary>
    public class XRBinding
    {
        public XRBinding(string propertyName, object dataSource, string dataMember, string formatString)
        {
            PropertyName = propertyName;
            DataSource = dataSource;
            DataMember = dataMember;
            FormatString = formatString;
        }
        public string PropertyName { get; private set; }
        public object DataSource { get; private set; }
        public string DataMember { get; private set; }
        public string FormatString { get; private set; }
    }

    public class XRBindingCollection : Collection<XRBinding>
    {
        public void AddRange(XRBinding[] bindings)
        {
            foreach (XRBinding b in bindings)
                Add(b);
        }
    }

    /// <summary>The elements held by a control, a row's cells or a table's rows: each takes the owner as its Parent.</summary>
    public class XRControlCollection<T> : Collection<T> where T : XRControl
    {
        private readonly XRControl m_Owner;
        public XRControlCollection(XRControl owner)
        {
            m_Owner = owner;
        }
        protected override void InsertItem(int index, T item)
        {
            item.Parent = m_Owner;
            base.InsertItem(index, item);
        }
        public void AddRange(T[] controls)
        {
            foreach (T c in controls)
                Add(c);
        }
    }

    /// <summary>Base of every report element; sizes are in report units (hundredths of an inch).</summary>
    public class XRControl : Component
    {
        public XRControl()
        {
            Controls = new XRControlCollection<XRControl>(this);
            DataBindings = new XRBindingCollection();
            ParentStyleUsing = new StyleUsage();
            Size = new Size(100, 25);
            Name = "";
            Text = "";
            ForeColor = Color.Black;
            BorderColor = Color.Black;
            BorderWidth = 1;
            TextAlignment = TextAlignment.TopLeft;
        }
        public string Name { get; set; }
        public XRControl Parent { get; internal set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public int Width { get { return Size.Width; } set { Size = new Size(value, Size.Height); } }
        public int Height { get { return Size.Height; } set { Size = new Size(Size.Width, value); } }
        public int Top { get { return Location.Y; } set { Location = new Point(Location.X, value); } }
        public int Left { get { return Location.X; } set { Location = new Point(value, Location.Y); } }
        public Font Font { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; }
        public BorderSide Borders { get; set; }
        public string Text { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public object Tag { get; set; }
        public XRDockStyle Dock { get; set; }
        public bool CanGrow { get; set; }
        public StyleUsage ParentStyleUsing { get; private set; }
        public XRControlCollection<XRControl> Controls { get; private set; }
        public XRBindingCollection DataBindings { get; private set; }

        /// <summary>Raised before the control is laid out for each record or band it prints in.</summary>
        public event PrintEventHandler BeforePrint;

        internal void RaiseBeforePrint()
        {
            if (BeforePrint != null)
                BeforePrint(this, new PrintEventArgs());
        }

        /// <summary>The font drawn: the control's own, else the nearest parent's.</summary>
        internal Font EffectiveFont
        {
            get
            {
                if (Font != null)
                    return Font;
                return Parent != null ? Parent.EffectiveFont : null;
            }
        }
    }

    public class TextFormatEventArgs : EventArgs
    {
        public TextFormatEventArgs(string text, object value)
        {
            Text = text;
            Value = value;
        }
        public string Text { get; set; }
        public object Value { get; private set; }
    }
    public delegate void TextFormatEventHandler(object sender, TextFormatEventArgs e);

    public class SummaryGetResultEventArgs : EventArgs
    {
        /// <summary>The value shown in the summary cell when Handled is set.</summary>
        public object Result { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void SummaryGetResultHandler(object sender, SummaryGetResultEventArgs e);

    public class XRSummary
    {
        public SummaryRunning Running { get; set; }
        public SummaryFunc Func { get; set; }
        public bool IgnoreNullValues { get; set; }
    }

    public class XRLabel : XRControl
    {
        public XRLabel()
        {
            Summary = new XRSummary();
        }
        public bool Multiline { get; set; }
        public XRSummary Summary { get; private set; }

        public event TextFormatEventHandler SummaryCalculated;
        public event SummaryGetResultHandler SummaryGetResult;
        public event EventHandler SummaryReset;
        public event EventHandler SummaryRowChanged;

        /// <summary>A summary is worked out over the column the label's Text is bound to; unbound, it has none.</summary>
        internal bool HasSummary
        {
            get
            {
                if (Summary.Running == SummaryRunning.None)
                    return false;
                foreach (XRBinding b in DataBindings)
                    if (b.PropertyName == "Text")
                        return true;
                return false;
            }
        }
        internal void RaiseSummaryReset()
        {
            if (SummaryReset != null)
                SummaryReset(this, EventArgs.Empty);
        }
        internal void RaiseSummaryRowChanged()
        {
            if (SummaryRowChanged != null)
                SummaryRowChanged(this, EventArgs.Empty);
        }
        /// <summary>The summary text, or null when no handler set Handled.</summary>
        internal string RaiseSummaryGetResult()
        {
            SummaryGetResultEventArgs e = new SummaryGetResultEventArgs();
            if (SummaryGetResult != null)
                SummaryGetResult(this, e);
            if (!e.Handled)
                return null;
            string text = e.Result == null ? "" : e.Result.ToString();
            if (SummaryCalculated != null)
            {
                TextFormatEventArgs tf = new TextFormatEventArgs(text, e.Result);
                SummaryCalculated(this, tf);
                text = tf.Text;
            }
            return text;
        }
    }

    public class XRTableCell : XRLabel
    {
    }

    /// <summary>A row of a table: its cells are laid side by side, each as wide as its Width.</summary>
    public class XRTableRow : XRControl
    {
        public XRTableRow()
        {
            Cells = new XRControlCollection<XRTableCell>(this);
        }
        public XRControlCollection<XRTableCell> Cells { get; private set; }
    }

    /// <summary>A table: its rows are stacked, sharing the table's height.</summary>
    public class XRTable : XRControl, ISupportInitialize
    {
        public XRTable()
        {
            Rows = new XRControlCollection<XRTableRow>(this);
        }
        public XRControlCollection<XRTableRow> Rows { get; private set; }
        public void BeginInit()
        {
        }
        public void EndInit()
        {
        }
    }

    public class XRPictureBox : XRControl
    {
        public Image Image { get; set; }
        public ImageSizeMode Sizing { get; set; }
        public ImageAlignment ImageAlignment { get; set; }
    }

    /// <summary>Shows page information; Format is a composite format with the page number as {0}.</summary>
    public class XRPageInfo : XRControl
    {
        public XRPageInfo()
        {
            Format = "{0}";
        }
        public PageInfo PageInfo { get; set; }
        public string Format { get; set; }
    }

    public class Band : XRControl
    {
    }
    public class ReportHeaderBand : Band { }
    public class ReportFooterBand : Band { }
    public class PageHeaderBand : Band { }
    public class PageFooterBand : Band { }
    public class DetailBand : Band { }

    public class GroupField
    {
        public GroupField(string fieldName, XRColumnSortOrder sortOrder)
        {
            FieldName = fieldName;
            SortOrder = sortOrder;
        }
        public string FieldName { get; private set; }
        public XRColumnSortOrder SortOrder { get; private set; }
    }

    public class GroupHeaderBand : Band
    {
        public GroupHeaderBand()
        {
            GroupFields = new List<GroupField>();
        }
        public List<GroupField> GroupFields { get; private set; }
        public int Level { get; set; }
    }

    public class GroupFooterBand : Band
    {
        public PageBreak PageBreak { get; set; }
    }

    public class BandCollection : Collection<Band>
    {
        public void AddRange(Band[] bands)
        {
            foreach (Band b in bands)
                Add(b);
        }
    }
}
