/*
 * Defines a list-view row for a coupon field that carries the field name, a value GUID, and field
 * and value kinds beside its display text. ToString returns only that text, so any list showing
 * these items displays the caption.
 */
using System;
using System.Windows.Forms;
using DataAccess;
namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        public static double g_PixleInmilimitr = 3.937;
     
        public class FieldItem : ListViewItem
        {
            public Guid m_ValueGUID;
            public string m_FieldName = "";
            public CouponData.FieldType fieldType = DataAccess.CouponData.FieldType.Caption;
            public CouponData.ValueType valueType = DataAccess.CouponData.ValueType.String;
            public FieldItem()
            {
            }
            /// <summary>
            /// m_ValueGUID stays Guid.Empty, and the kinds keep their Caption and String defaults.
            /// </summary>
            public FieldItem(string text, string FieldName)
            {
                Text = text;
                m_FieldName = FieldName;
            }

            public override string ToString()
            {
                return Text;
            }

        }
    }
}
