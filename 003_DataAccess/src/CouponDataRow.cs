/*
 * Holds one positioned item of a coupon layout as public fields: placement and size (X, Y, W, H),
 * font, borders, colours, a value with its format, an image and a Children list. Copy duplicates
 * the row field by field, and CopyMB2 does the same while doubling position, size and font size.
 */
using System;

namespace DataAccess
{
    /// <summary>
    /// Summary description for CouponDataRow.
    /// </summary>
    public class CouponDataRow
    {
        public  Guid GUID;
        public  Guid Parent_GUID;
        public  int Number;
        public  int Type;
        public  String FontName;
        public  float FontSiza;
        public  int X;
        public  int Y;
        public  int W;
        public  int H;
        public  int ValueType;
        public  string StrValue;        
        public  Guid GUID_Value;
        public  string FieldName;
        public  string ValueFormat;
        public  int TextAlign;
        public  int BorderTop;
        public  int BorderBottom;
        public  int BorderLeft;
        public  int BorderRight;
        public  int BorderColor;
        public  int BorderWidth;
        /// <summary>
        /// Both copy methods copy this reference as is. A copy and its source therefore share one
        /// list, and changes to its items show in both.
        /// </summary>
        public  System.Collections.ArrayList Children; //ادخال عناصر جديدة
        public int BackColor;
        public Byte[] image;
        /// <summary>
        /// Field-by-field copy. Value fields are independent afterwards, but Children and image
        /// stay shared with the source row.
        /// </summary>
        public CouponDataRow Copy()
        {
            CouponDataRow Return = new CouponDataRow();
            Return.BorderBottom = BorderBottom;
            Return.BorderColor = BorderColor;
            Return.BorderLeft = BorderLeft;
            Return.BorderRight = BorderRight;
            Return.BorderTop = BorderTop;
            Return.BorderWidth = BorderWidth;
            Return.FieldName = FieldName;
            Return.FontName = FontName;
            Return.FontSiza = FontSiza;
            Return.GUID = GUID;
            Return.GUID_Value = GUID_Value;
            Return.H = H;
            Return.Number = Number;
            Return.Parent_GUID = Parent_GUID;
            Return.StrValue = StrValue;
            Return.TextAlign = TextAlign;
            Return.Type = Type;
            Return.ValueFormat = ValueFormat;
            Return.ValueType = ValueType;
            Return.W = W;
            Return.X = X;
            Return.Y = Y;
            Return.Children = Children;
            Return.BackColor = BackColor;
            Return.image = image;
              
            return Return;
        } 
        /// <summary>
        /// Returns a String that represents the current Object.
        /// </summary>
        public override string ToString()  
        {
            // The display text is StrValue alone; no other field plays a part.
            return StrValue;
        }    
        /// <summary>
        /// Copy Object for Comman Beans 2003
        /// </summary>
        public CouponDataRow CopyMB2()
        {
            // Same as Copy but scaled by two. For example, X=10, Y=5, W=50, H=20 and FontSiza=8.5
            // become 20, 10, 100, 40 and 17. BorderWidth and the other border values are copied
            // unscaled.
            CouponDataRow Return = new CouponDataRow();
            Return.BorderBottom = BorderBottom;
            Return.BorderColor = BorderColor;
            Return.BorderLeft = BorderLeft;
            Return.BorderRight = BorderRight;
            Return.BorderTop = BorderTop;
            Return.BorderWidth = BorderWidth;
            Return.FieldName = FieldName;
            Return.FontName = FontName;
            Return.FontSiza = FontSiza;
            Return.GUID = GUID;
            Return.GUID_Value = GUID_Value;
            Return.Number = Number;
            Return.Parent_GUID = Parent_GUID;
            Return.StrValue = StrValue;
            Return.TextAlign = TextAlign;
            Return.Type = Type;
            Return.ValueFormat = ValueFormat;
            Return.ValueType = ValueType;
            //عرض الصفحةX2 
            Return.H = H * 2;           
            Return.W = W * 2;
            //طول الصفحةX2
            Return.X = X * 2;
            Return.Y = Y * 2;
            //خط الفونتx2
            Return.FontSiza = FontSiza * 2;
            Return.Children = Children;
            Return.BackColor = BackColor;
            Return.image = image;
            return Return;
        }
    }
}
