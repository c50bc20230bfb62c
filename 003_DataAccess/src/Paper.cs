/*
 * Holds layout settings for a printed sheet. These are its names and standard, sheet size, a
 * RowCount by ColCount grid, four margins, LapelWidth and LapelHight, HStep and VStep, and
 * orientation.
 */
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Drawing.Printing;

namespace DataAccess
{
	public class Paper
	{
		public string PaperName = "";
		public string PaperLatinName = "";
		public string StandardPaper = "";
		public int Width = 380;
		public int Hight = 260;
		public int RowCount = 1;
		public int ColCount = 1;
		public double MerginTop = 10;
		public double MerginLeft = 10;
		public double MerginBottom = 10;
		public double MerginRight = 10;
		public int LapelWidth = 240;
		public int LapelHight = 370;
		public int HStep = 250;
		public int VStep = 380;
		public bool landscape = false;
		/// <summary>
		/// A new Paper starts as A4 with landscape off.
		/// </summary>
		public PaperKind PaperKind=PaperKind.A4;
	}

}
