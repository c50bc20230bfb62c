/*
 * Converts coupon print settings between plain objects and DataRow columns, and saves and loads
 * coupon designs through DataAccess.AttendanceParamData. PageSetup and RowOptionsSetup copy their
 * fields to and from rows with matching column names. BillPrintStyle groups one style's font, page
 * and row settings, designs and field data. SaveDes writes a new design node first, then stores
 * each design object under that node's GUID. Filldesign goes the other way, building a disghnclass
 * from the stored nodes of a template and type, or returning null when none exist.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace ControlLibrary
{
    public class CouponTools
    {
        /// <summary>
        /// Page layout values. The initializers are the defaults used until getFromDataRow
        /// overwrites them.
        /// </summary>
        public class PageSetup
        {
            public int TopMargin = 25;
            public int BottomMargin = 25;
            public int LeftMargin = 25;
            public int RightMargin = 25;
            public int PaperKind = 9;
            public int PageOriantation = 0;
            public int CustomPageHeight = 2100;
            public int CustomPageWidth = 1900;
            public int Continuous;

            /// <summary>
            /// Every column is unboxed with a direct int cast, so each must exist in the row and
            /// hold a non-null int, or the cast throws. It always returns true.
            /// </summary>
            public bool getFromDataRow(DataRow r)
            {
                TopMargin = (int)r["TopMargin"];
                BottomMargin = (int)r["BottomMargin"];
                LeftMargin = (int)r["LeftMargin"];
                RightMargin = (int)r["RightMargin"];
                PageOriantation = (int)r["PageOriantation"];
                PaperKind = (int)r["PaperKind"];
                CustomPageHeight = (int)r["CustomPageHeight"];
                CustomPageWidth = (int)r["CustomPageWidth"];
                Continuous = (int)r["Continuous"];
                return true;
            }

            /// <summary>
            /// Writes the same nine columns getFromDataRow reads, so a row written here can be read
            /// back into an equal PageSetup. It always returns true.
            /// </summary>
            public bool SetToDataRow(ref DataRow r)
            {
                r["TopMargin"] = TopMargin;
                r["BottomMargin"] = BottomMargin;
                r["LeftMargin"] = LeftMargin;
                r["RightMargin"] = RightMargin;
                r["PageOriantation"] = PageOriantation;
                r["PaperKind"] = PaperKind;
                r["CustomPageHeight"] = CustomPageHeight;
                r["CustomPageWidth"] = CustomPageWidth;
                r["Continuous"] = Continuous;
                return true;
            }
        }
        public class RowOptionsSetup
        {
            public int RowHeight = 10;
            public string FontFamily = "";
            public double FontSize = 9;
            public int FontStyle;
            public string Printer = "";
            public int VirticalLines = 1;
            public int HorizintalLines = 10;

            /// <summary>
            /// FontFamily is the only column checked for DBNull; when it is null the field keeps
            /// its current value, "" on a new object. FontSize must unbox as a double and the other
            /// columns as int or string.
            /// </summary>
            public bool getFromDataRow(DataRow r)
            {
                RowHeight = (int)r["RowHeight"];
                if (!r.IsNull("FontFamily"))
                    FontFamily = (string)r["FontFamily"];
                FontSize = (double)r["FontSize"];
                FontStyle = (int)r["FontStyle"];
                Printer = (string)r["Printer"];
                VirticalLines = (int)r["VirticalLines"];
                HorizintalLines = (int)r["HorizintalLines"];
                return true;
            }

            public bool SetToDataRow(ref DataRow r)
            {
                r["RowHeight"] = RowHeight;
                r["FontFamily"] = FontFamily;
                r["FontSize"] = FontSize;
                r["FontStyle"] = FontStyle;
                r["Printer"] = Printer;
                r["VirticalLines"] = VirticalLines;
                r["HorizintalLines"] = HorizintalLines;
                return true;
            }
        }
        /// <summary>
        /// Holds one print style. The font, page setup and row options start with defaults, and the
        /// remaining fields start null or empty until a caller fills them.
        /// </summary>
        public class BillPrintStyle
        {
            public System.Drawing.Font m_Font = new System.Drawing.Font("Tahoma", 10);
            public PageSetup m_PageSetup = new PageSetup();
            public RowOptionsSetup m_RowOptionsSetup = new RowOptionsSetup();
            public DataRow m_StyleRow = null;
            public DataAccess.disghnclass m_HeaderDesigne = null;
            public DataAccess.disghnclass m_FooterDesigne = null;
            public DataAccess.disghnclass m_PageHeaderDesigne = null;
            public DataAccess.disghnclass m_PageFooterDesigne = null;
            public string m_Printer = "";
            public ArrayList m_avilabfeld = null;
            public DataAccess.RT.FieldList m_FildList;
            public DataTable m_FieldsTable;
        }
        /// <summary>
        /// The node is inserted before any details so that each detail's Parent_GUID points to a
        /// stored node. Its page size and id come from ob.
        /// </summary>
        public static void SaveDes(DataAccess.disghnclass ob, Guid tempguid)
        {
            DataAccess.AttendanceParamData.CouponNode xm = new DataAccess.AttendanceParamData.CouponNode();
            NewDesign td = new NewDesign(xm);
            xm.guidNode = Guid.NewGuid();
            xm.Name = "Unnamed Design";
            xm.LatinName = " ";
            xm.Name = " ";
            xm.CustomPageHeight = ob.Pagehieght;
            xm.CustomPageWidth = ob.Pagewidth;
            xm.id = ob.m_Type;
            xm.tempguid = tempguid;

            DataAccess.AttendanceParamData.Insertnewdesign(xm);

            // f records each object's position in ob.Obdesign as its Number, counting every
            // object, not only labels and grids. For three objects the numbers are 0, 1 and 2.
            int f = 0;
            foreach (DataAccess.CouponObjectData a in ob.Obdesign)
            {
                a.CouD.Parent_GUID = xm.guidNode;
                a.CouD.Number = f;
                if ((a.Obj is System.Windows.Forms.Label) || (a.Obj is System.Windows.Forms.DataGridView))
                {
                    DataAccess.AttendanceParamData.Deletedesigndetail(a.CouD);
                    DataAccess.AttendanceParamData.Insertnewdesigndetail(a.CouD);
                    // For Type 6 the stored column details are deleted first, then each child is
                    // inserted again. When Children is null, the column details stay deleted and
                    // none are added.
                    if (a.CouD.Type == 6)
                    {
                        DataAccess.AttendanceParamData.Deletedesigncoldetail(a.CouD);

                        if (a.CouD.Children != null)
                        {
                            foreach (DataAccess.CouponDataRow ch in a.CouD.Children)
                            {
                                DataAccess.AttendanceParamData.InsertnewColDesigndetail(ch);
                            }
                        }
                    }
                }
                else
                {
                    a.CouD.Parent_GUID = xm.guidNode;
                    DataAccess.AttendanceParamData.Deletedesigndetail(a.CouD);
                    DataAccess.AttendanceParamData.Insertnewdesigndetail(a.CouD);
                }
                f++;
            }
        }

        /// <summary>
        /// Returns null when the template has no nodes of this type. Otherwise the nodes from the
        /// last node's details are copied one by one into a new collection.
        /// </summary>
        public static DataAccess.disghnclass Filldesign(Guid templateGUID, int type)
        {
            ArrayList b = DataAccess.AttendanceParamData.GetCouponsList1(templateGUID, type);

            if (b.Count > 0)
            {
                DataAccess.disghnclass z = new DataAccess.disghnclass();

                DataAccess.CouponObjectDataCollection o = new DataAccess.CouponObjectDataCollection();

                // Each pass replaces o, so only the details of the last node in b are kept; page
                // size below comes from that same last node.
                foreach (object r in b)
                {
                    o = DataAccess.AttendanceParamData.GetCouponDetails(((DataAccess.AttendanceParamData.CouponNode)r).guidNode);
                }
                z.Obdesign = new DataAccess.CouponObjectDataCollection();
                // b[b.Count - 1] is safe only because of the Count > 0 check above. With two
                // nodes, the page height and width come from b[1].
                z.Pagehieght = ((DataAccess.AttendanceParamData.CouponNode)b[b.Count - 1]).CustomPageHeight;
                z.Pagewidth = ((DataAccess.AttendanceParamData.CouponNode)b[b.Count - 1]).CustomPageWidth;
                for (int C = 0; C < o.Count; C++)
                {
                    z.Obdesign.AddNode(o[C]);
                }

                return z;
            }
            return null;
        }
    }
}
