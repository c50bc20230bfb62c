// Stand-in for the BarcodeLib library (not available here): only Barcode.Encode and the members the
// coupon designer sets. The bars come from ZXing.Net; a TYPE that ZXing cannot write is refused with
// an exception, as the library does for input it cannot encode.
using System;
using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace BarcodeLib
{
    public enum TYPE
    {
        UNSPECIFIED, UPCA, UPCE, UPC_SUPPLEMENTAL_2DIGIT, UPC_SUPPLEMENTAL_5DIGIT, EAN13, JAN13, EAN8, ITF14,
        Codabar, PostNet, BOOKLAND, CODE11, CODE39, CODE39Extended, CODE93, LOGMARS, MSI_Mod10,
        Interleaved2of5, Standard2of5, CODE128, CODE128A, CODE128B, CODE128C, TELEPEN, FIM, PHARMACODE
    }

    public enum AlignmentPositions { CENTER, LEFT, RIGHT }

    public enum LabelPositions { BOTTOMCENTER }

    public class Barcode
    {
        public AlignmentPositions Alignment = AlignmentPositions.CENTER;
        public bool IncludeLabel;
        public RotateFlipType RotateFlipType = RotateFlipType.RotateNoneFlipNone;
        public LabelPositions LabelPosition = LabelPositions.BOTTOMCENTER;

        /// <summary>
        /// Draws the bars of data in foreColor on backColor into a width x height image: each bar module
        /// is a whole number of pixels, the bars sit left, centred or right as Alignment says, the data
        /// is written under them when IncludeLabel is set, and the image is then turned by RotateFlipType.
        /// </summary>
        public Image Encode(TYPE iType, string data, Color foreColor, Color backColor, int width, int height)
        {
            BarcodeFormat format = ToFormat(iType, ref data);
            BitMatrix bars = new MultiFormatWriter().encode(data, format, 0, 1,
                new Dictionary<EncodeHintType, object> { { EncodeHintType.MARGIN, 0 } });
            int module = width / bars.Width;
            if (module < 1)
                throw new Exception("The image is " + width + " pixels wide; the barcode needs at least " + bars.Width + ".");

            Bitmap img = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(img))
            using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
            using (Brush fore = new SolidBrush(foreColor))
            {
                g.Clear(backColor);
                int labelHeight = IncludeLabel ? font.Height : 0;
                int left = Alignment == AlignmentPositions.LEFT ? 0
                    : Alignment == AlignmentPositions.RIGHT ? width - bars.Width * module
                    : (width - bars.Width * module) / 2;
                for (int x = 0; x < bars.Width; x++)
                    if (bars[x, 0])
                        g.FillRectangle(fore, left + x * module, 0, module, height - labelHeight);
                if (IncludeLabel)
                {
                    StringFormat sf = new StringFormat { Alignment = StringAlignment.Center };
                    g.DrawString(data, font, fore, new RectangleF(0, height - labelHeight, width, labelHeight), sf);
                }
            }
            img.RotateFlip(RotateFlipType);
            return img;
        }

        private static BarcodeFormat ToFormat(TYPE iType, ref string data)
        {
            switch (iType)
            {
                case TYPE.UPCA: return BarcodeFormat.UPC_A;
                case TYPE.UPCE: return BarcodeFormat.UPC_E;
                case TYPE.EAN13:
                case TYPE.JAN13: return BarcodeFormat.EAN_13;
                case TYPE.BOOKLAND:
                    // An ISBN of 9 or 10 digits is written as EAN-13 under the 978 prefix, without its own check digit.
                    if (data.Length == 9 || data.Length == 10)
                        data = "978" + data.Substring(0, 9);
                    return BarcodeFormat.EAN_13;
                case TYPE.EAN8: return BarcodeFormat.EAN_8;
                case TYPE.ITF14:
                case TYPE.Interleaved2of5: return BarcodeFormat.ITF;
                case TYPE.Codabar: return BarcodeFormat.CODABAR;
                case TYPE.CODE39:
                case TYPE.CODE39Extended:
                case TYPE.LOGMARS: return BarcodeFormat.CODE_39;
                case TYPE.CODE93: return BarcodeFormat.CODE_93;
                case TYPE.MSI_Mod10: return BarcodeFormat.MSI;
                case TYPE.CODE128:
                case TYPE.CODE128A:
                case TYPE.CODE128B:
                case TYPE.CODE128C: return BarcodeFormat.CODE_128;
                default:
                    throw new Exception("Encoding type " + iType + " is not supported.");
            }
        }
    }
}
