/*
 * Builds the coupon layout designer form. It loads the available data fields and sub-tables into
 * list views, recreates saved design objects as picture, barcode or label controls on
 * DesAreaPanel, and lets the user select, drag from the field list and delete them. Each placed
 * control is paired with a CouponObjectData entry in Pic_al (pictures) or Text_al (labels and
 * grids), and GetDataFromObject copies the control's current size, position and font back into
 * that entry's CouponDataRow. The current selection lives in selectedlable and selectedpic. It is
 * shown by drawing rectangles straight onto the panel through the Graphics object ob and erased by
 * redrawing them in the panel's back color.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using Business;
using DataAccess;

namespace ControlLibrary
{
	public partial class CouponDesign : BaseForm
	{
		/// <summary>
		/// Win32 call that returns the handle of the window under a screen point.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern IntPtr WindowFromPoint(Point pnt);

		public int m_DesigneType;

		/// <summary>
		/// Starts empty at construction.
		/// </summary>
		private ArrayList columns = new ArrayList();

		private const int startingVRoll = 0;
		private const int startingHRoll = 0;

		private bool mouseselect;
		private bool doyouwanttosave;

		private string ObjectType = "";
		private int k;
		private int PrevX;
		private int PrevY;
		private int sPrevX;
		private int sPrevY;
		private int sPrev1;
		private int sPrevY1;
		private int wPrevX;
		private int hPrevY;
		private int b;
		private int y;
		private bool panrec;

		/// <summary>
		/// CouponObjectData entries for picture controls on the design panel; searched before
		/// Text_al by getcouponobjectfromO and GetDataFromObject.
		/// </summary>
		private ArrayList Pic_al;
		/// <summary>
		/// CouponObjectData entries for labels and data grids on the design panel.
		/// </summary>
		private ArrayList Text_al;

		private System.Windows.Forms.PictureBox PicBox;
		private System.Windows.Forms.DataGridView datagrid;
		private System.Windows.Forms.Label LablBox;

		private DataAccess.CouponDataRow CouponD;
		private ContextMenu PCM;
		public System.Guid designguid;
		/// <summary>
		/// Collects the CouponDataRow of every object removed by del, with geometry refreshed just
		/// before removal.
		/// </summary>
		private ArrayList Delete_AL;

		private object selectedfirst;

		/// <summary>
		/// Currently selected labels and data grids; both control types share this list, so code
		/// reading it tries a Label cast first and falls back to DataGridView.
		/// </summary>
		private ArrayList selectedlable;
		private ArrayList selectedpic;

		private bool drug;
		private bool mousedown;
		private bool mousemo;

		/// <summary>
		/// Graphics created from DesAreaPanel with CreateGraphics; selection rectangles drawn
		/// through it go straight to the screen and are not kept when the panel repaints.
		/// </summary>
		private Graphics ob;
		private bool yy;

		private DataAccess.CouponDataRow CData;
		private DataAccess.CouponDataRow CData2;

		private object selectedlast;
		private Rectangle or;
		public DataAccess.disghnclass ob1;

		private ArrayList avfield;
		private ArrayList avgrid;
		private int pageheight;
		private System.Guid reportGuid;
		private int pageweidth;
		private bool drug3;
		private bool drug1;
		private bool op;
		private int indx;
		private ContextMenu cm;
		private IContainer components;

		public ArrayList m_Fielsd = new ArrayList();
		private bool savedes = true;

		private TextBox Y1;
		private ToolTip toolTip1;
		private TextBox X;
		private Label label11;
		private TabControl tabControl1;
		private TabPage tabPage1;
		private ListView listView2;
		private ListView listView3;
		private ListBox listBox3;
		private TabPage tabPage2;
		private GroupBox groupBox3;
		private TextBox textBox1;
		private Label label17;
		private Button Font;
		private Label label14;
		private ComboBox ValueFComboBox;
		private Label label15;
		private ComboBox TextAComboBox;
		private Label label16;
		private GroupBox groupBox4;
		private Panel Colorpanel;
		private Label label1;
		private GroupBox groupBox1;
		private Label label8;
		private TextBox H;
		private TextBox W;
		private Label label9;
		private Label label10;
		private GroupBox groupBox2;
		private Label RightLabel;
		private Label LeftLabel;
		private Label DownLable;
		private Label TopLabel;
		private NumericUpDown BorderWidth;
		private Label label5;
		private Button BorderDown;
		private Button BorderUp;
		private Button BorderLeft;
		private Button BorderRight;
		private Panel DesAreaPanel;
		private Label label3;
		private Panel panel3;
		private Panel panel6;
		private Panel panel5;
		private Panel panel2;
		private Button AlignCenter;
		private Button removevirticalspacing;
		private Button decreasevirticalspacing;
		private Button button4;
		private Panel panel9;
		private Button Increaseverticalspacing;
		private Button decreasehorizontalspacing;
		private Button removehorizspacing;
		private Button Increasehorizanalspacing;
		private Button MakeSameHeight;
		private Button MakeSameWidth;
		private Button MakeSameSize;
		private Button AlignBottoms;
		private Button AlignMiddles;
		private Button AlignRight;
		private Button AlignTops;
		private Button AlignLeft;
		private Panel panel8;
		private TextBox DesWidthBox;
		private Label label19;
		private TextBox DesHeightBox;
		private Label label18;
		private Panel panel1;
		private Panel Header;
		private Button save;
		private Button savea;
		private Panel Fill;
		private OpenFileDialog openFileDialog1;
		private FontDialog fontDialog1;
		private ColorDialog colorDialog1;
		private TabControl PropTabControl;
		private TabPage tabPage5;
		private TabPage tabPage7;
		private TabPage tabPage10;
		private Label label22;
		private Label label21;
		private Label label20;
		private Label label23;
		private ComboBox cbRotateFlip;
		private Label lblLabelLocation;
		private Label label24;
		private ComboBox cbLabelLocation;
		private Label label25;
		private Label label26;
		private Button btnBackColor;
		private ComboBox cbBarcodeAlign;
		private Button btnForeColor;
		private CheckBox chkGenerateLabel;
		private Label label27;
		private ComboBox cbEncodeType;
		private ErrorProvider errorProvider1;
		private TabPage EantabPage;
		private ListBox listBox2;
		private ListBox listBox1;
		private Label label28;
		private TabPage tabPage9;
		private Button DownColButton;
		private Button UpColButton;
		private ListView ColDetailListView;
		private ColumnHeader columnHeader1;
		private Button PropColButton;
		private Button DeleteColButton;
		private Button AddNewColButton;
		private Label label2;
		private Label label4;

		/// <summary>
		/// Opens an existing design for editing; the two buttons are relabelled Cancel and OK
		/// instead of save and save-as.
		/// </summary>
		public CouponDesign(DataAccess.disghnclass des)
		{
			this.cm = new ContextMenu();
			
			this.ob1 = des;

			// Must run before any designer control such as PropTabControl or save is touched
			// below.
			InitializeComponent();


			PropTabControl.TabPages.Remove(tabPage9);

			BarcodeProp_SetDefault();
			save.Text = "Cancel"; save.Tag = "Cancel";
			savea.Text = "OK"; savea.Tag = "Ok";
			// Swaps the two button sizes and shifts OK 21 pixels right so the relabelled pair
			// stays laid out after the swap.
			Size tempSize = save.Size; save.Size = savea.Size; savea.Size = tempSize;
			savea.Location = new Point(savea.Location.X + 21, savea.Location.Y);
			this.selectedlable = new ArrayList();
			selectedpic = new ArrayList();

			Pic_al = new ArrayList();
			Text_al = new ArrayList();

			this.PCM = new ContextMenu();
			Delete_AL = new  ArrayList();

			ob1 = des;

			avfield = des.Avfield;
			avgrid = des.Avgrid;
			pageheight = des.Pagehieght;
			pageweidth = des.Pagewidth;
			DesAreaPanel.Width = pageweidth;
			DesAreaPanel.Height = pageheight;


			// Sizes the surrounding panels from the page size just applied to DesAreaPanel, with a
			// 10-pixel right margin on panel5.
			panel5.Width = DesAreaPanel.Width + panel2.Location.X + DesAreaPanel.Location.X + 10;
			panel6.Height = DesAreaPanel.Height + panel2.Location.Y;
			ob = DesAreaPanel.CreateGraphics();
			this.listView3.Items.Clear();
			
			// Each available field becomes a FieldItem carrying its name, value GUID and types, so
			// a drag from listView3 has everything needed to build a label.
			for (int i = 0; i < des.Avfield.Count; i++)
			{
				FieldItem fi = new FieldItem();
				fi.Text = ((DataAccess.datafelde)des.Avfield[i]).Name;
				fi.m_FieldName = ((DataAccess.datafelde)des.Avfield[i]).Feldname;
				fi.m_ValueGUID = ((DataAccess.datafelde)des.Avfield[i]).GuidValue;
				fi.fieldType = ((DataAccess.datafelde)des.Avfield[i]).fieldType;
				fi.valueType = ((DataAccess.datafelde)des.Avfield[i]).valueType;

				this.listView3.Items.Add(fi);
			}
			
			for (int i = 0; i < des.Avgrid.Count; i++)
			{
				this.listView2.Items.Add(((DataAccess.datasubtable)des.Avgrid[i]).Name);
			}

			// Saved objects are rebuilt by type: 2 is drawn as a picture, 8 as a barcode, and
			// every other type as a label.
			for (int i = 0; i < this.ob1.Obdesign.Count; i++)
			{
				try
				{
					if (des.Obdesign[i].CouD.Type == 2)
					{
						DrawPicture(des.Obdesign[i].CouD);
					}
					else if (des.Obdesign[i].CouD.Type == 8)
					{
						DrawBarcode(des.Obdesign[i].CouD);
					}
					else
					{
						DrawLabel(des.Obdesign[i].CouD);
					}
				}
				catch
				{
					// If the first draw throws, the same draw is attempted once more; an exception
					// on this second try leaves the constructor.
					if (des.Obdesign[i].CouD.Type == 2)
					{
						DrawPicture(des.Obdesign[i].CouD);
					}
					else if (des.Obdesign[i].CouD.Type == 8)
					{
						DrawBarcode(des.Obdesign[i].CouD);
					}
					else
					{
						DrawLabel(des.Obdesign[i].CouD);
					}
				}
			}
			savedes = false;
			fillTextAComboBox();
			FillListBox3();
			savedes = false;
			// Shows the panel size in the unit given by dividing pixels by g_PixleInmilimitr,
			// formatted with no decimals; for example, a factor of 4 would turn a 400-pixel panel
			// into 100.
			this.DesHeightBox.Text = ((double)(DesAreaPanel.Height / CouponDesign.g_PixleInmilimitr)).ToString("N0");
			this.DesWidthBox.Text = ((double)(DesAreaPanel.Width / CouponDesign.g_PixleInmilimitr)).ToString("N0");
			// Reapplies the page size from the design after the size boxes are filled.
			this.DesAreaPanel.Width = des.Pagewidth;
			this.DesAreaPanel.Height = des.Pagehieght;

			this.textBox1.Leave += new EventHandler(this.textBox1_Leave);

			// Graphics is created again after all sizing so ob refers to the panel in its final
			// state.
			ob = DesAreaPanel.CreateGraphics();

		}
		public bool m_AddLabelWithValue = true;
		/// <summary>
		/// Starts a new design for a report; width and heghit are in pixels, tablesArray may be
		/// null, and addLabelWithValue is stored in m_AddLabelWithValue.
		/// </summary>
		public CouponDesign(Guid reportGUID, int width, int heghit, ArrayList fieldsArray, ArrayList tablesArray = null, int Type = 0, bool addLabelWithValue= true)
		{
			m_AddLabelWithValue = addLabelWithValue;
			m_DesigneType = Type;
			reportGuid = reportGUID;
			this.m_Fielsd = fieldsArray;

			this.cm = new ContextMenu();
			
			if (reportGUID == Guid.Empty)
			{
				designguid = Guid.Empty;
			}
			else
			{
				designguid = reportGUID;
			}
			
			this.selectedlable = new ArrayList();
			selectedpic = new ArrayList();

			Pic_al = new ArrayList();
			Text_al = new ArrayList();

			this.PCM = new ContextMenu();
			Delete_AL = new  ArrayList();
			// Builds the right-click menu for placed objects before InitializeComponent runs; it
			// needs no designer controls.
			PCM.MenuItems.Add(BaseForm.GetString("Delete"), new System.EventHandler(Delete_Click));
			PCM.MenuItems.Add(BaseForm.GetString("Properties"), new System.EventHandler(Properties_Click));
            InitializeComponent();

			save.Tag = "Save";
			savea.Tag = "SaveAs";


			PropTabControl.TabPages.Remove(tabPage9);

			BarcodeProp_SetDefault();

			// Panel sizing here uses the DesAreaPanel size from the designer, because width and
			// heghit are applied further down.
			panel5.Width = DesAreaPanel.Width + panel2.Location.X + DesAreaPanel.Location.X + 10;
			panel6.Height = DesAreaPanel.Height + panel2.Location.Y;
			ob = DesAreaPanel.CreateGraphics();

			// A fresh disghnclass holds this new design; its Avgrid is replaced by tablesArray
			// below.
			ob1 = new DataAccess.disghnclass();
			ob1.Avgrid = new ArrayList();
			this.listView3.Items.Clear();

            for (int i = 0; i < fieldsArray.Count; i++)
			{

				FieldItem fi = new FieldItem();
				fi.Text = ((DataAccess.datafelde)fieldsArray[i]).Name;
				fi.m_FieldName = ((DataAccess.datafelde)fieldsArray[i]).Feldname;
				fi.m_ValueGUID = ((DataAccess.datafelde)fieldsArray[i]).GuidValue;
				fi.fieldType = ((DataAccess.datafelde)fieldsArray[i]).fieldType;
				fi.valueType = ((DataAccess.datafelde)fieldsArray[i]).valueType;

				this.listView3.Items.Add(fi);
			}
			fillTextAComboBox();
			this.DesAreaPanel.Width = width;
			this.DesAreaPanel.Height = heghit;


			// Marks the new design with savedes set to true; the editing constructor leaves it
			// false.
			savedes = true;

			this.DesHeightBox.Text = ((double)(DesAreaPanel.Height / CouponDesign.g_PixleInmilimitr)).ToString("N0");
			this.DesWidthBox.Text = ((double)(DesAreaPanel.Width / CouponDesign.g_PixleInmilimitr)).ToString("N0");
			this.textBox1.Leave += new EventHandler(this.textBox1_Leave);
			// When tablesArray is null, Avgrid becomes null and no grid names are listed.
			this.ob1.Avgrid = tablesArray;

			if (tablesArray != null)
				for (int i = 0; i < tablesArray.Count; i++)
				{
					DataAccess.datasubtable Lstrsubr = (DataAccess.datasubtable)tablesArray[i];
					this.listView2.Items.Add(Lstrsubr.Name);
				}

			FillListBox3();

            ob = DesAreaPanel.CreateGraphics();
		}
		#region FillListBox
		/// <summary>
		/// Clears listBox3 first, so repeated calls do not duplicate entries, then adds the ten
		/// fixed element kinds, each with localized display text and a fixed key string.
		/// </summary>
		private void FillListBox3()
		{
			listBox3.Items.Clear();
			listBox3.Items.Add(new FieldItem(BaseForm.GetString("Picture"), "Picture"));
			listBox3.Items.Add(new FieldItem(BaseForm.GetString("Text"), "Text"));
			listBox3.Items.Add(new FieldItem(BaseForm.GetString("BarCode"), "Barcode"));
			listBox3.Items.Add(new FieldItem(BaseForm.GetString("EAN"), "EAN"));
			listBox3.Items.Add(new FieldItem(BaseForm.GetString("PrintingDate"), "PrintingDate"));
			listBox3.Items.Add(new FieldItem(BaseForm.GetString("PrintingTime"), "PrintingTime"));
			listBox3.Items.Add(new FieldItem(BaseForm.GetString("CurrentUser"), "CurrentUser"));
			listBox3.Items.Add(new FieldItem(BaseForm.GetString("CurrentUserCode"), "CurrentUserCode"));
			listBox3.Items.Add(new FieldItem(BaseForm.GetString("PageNumber"), "PageNumber"));
			listBox3.Items.Add(new FieldItem(BaseForm.GetString("PagesCount"), "PagesCount"));
		}


		#endregion
		public override void settopicId()
		{
			this.TopicId = "30";
		}

		/// <summary>
		/// Static wrapper that returns the localized text for a key through BaseForm.GetString.
		/// </summary>
		public  static string getName(string fieldName)
		{
			return BaseForm.GetString(fieldName);
		}

		#region EventHandler Methods
		
		private void Delete_Click(object sender, System.EventArgs e)
		{
			del();
		}

		/// <summary>
		/// Removes every selected object from the panel and from its tracking list, and records its
		/// data row in Delete_AL.
		/// </summary>
		public void del()
		{
			for (int i = 0; i < selectedlable.Count; i++)
			{
				try
				{
					// The cast throws for a DataGridView, so the catch handles grids through the
					// same steps.
					System.Windows.Forms.Label lbl = (System.Windows.Forms.Label)selectedlable[i];
					// Erases the selection rectangle by redrawing it in the panel's back color,
					// one pixel outside the control.
					ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), lbl.Location.X - 1, lbl.Location.Y - 1, lbl.Width + 1, lbl.Height + 1);
					DesAreaPanel.Controls.Remove(lbl);
					// GetDataFromObject has to run before the Text_al removal, because it looks
					// the control up in Text_al; once removed, it would return null.
					Delete_AL.Add(GetDataFromObject(lbl));
					Text_al.Remove(getcouponobjectfromO(lbl));
				}
				catch
				{
					System.Windows.Forms.DataGridView grid = (System.Windows.Forms.DataGridView)selectedlable[i];
					ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), grid.Location.X - 1, grid.Location.Y - 1, grid.Width + 1, grid.Height + 1);
					DesAreaPanel.Controls.Remove(grid);
					Delete_AL.Add(GetDataFromObject(grid));
					Text_al.Remove(getcouponobjectfromO(grid));
				}
			}
			selectedlable.Clear();

			for (int i = 0; i < selectedpic.Count; i++)
			{
				System.Windows.Forms.PictureBox pic = (System.Windows.Forms.PictureBox)selectedpic[i];
				ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), pic.Location.X - 1, pic.Location.Y - 1, pic.Width + 1, pic.Height + 1);
				DesAreaPanel.Controls.Remove(pic);
				Delete_AL.Add(GetDataFromObject(pic));
				Pic_al.Remove(getcouponobjectfromO(pic));
			}
			selectedpic.Clear();

			// Both selection lists were just cleared, so this always disables the alignment
			// buttons.
			EnableAlignButtons(selectedlable.Count > 1 && selectedpic.Count == 0);
		}

		/// <summary>
		/// Alignment, size and spacing buttons all share one enabled state, driven by the current
		/// selection.
		/// </summary>
		private void EnableAlignButtons(bool enable)
		{
			AlignBottoms.Enabled = enable;
			AlignCenter.Enabled = enable;
			AlignTops.Enabled = enable;
			AlignRight.Enabled = enable;
			AlignLeft.Enabled = enable;
			MakeSameHeight.Enabled = enable;
			MakeSameWidth.Enabled = enable;
			MakeSameSize.Enabled = enable;
			Increasehorizanalspacing.Enabled = enable;
			Increaseverticalspacing.Enabled = enable;
			decreasehorizontalspacing.Enabled = enable;
			decreasevirticalspacing.Enabled = enable;
			removehorizspacing.Enabled = enable;
			removevirticalspacing.Enabled = enable;
			AlignMiddles.Enabled = enable;
		}

        
		/// <summary>
		/// Finds the tracking entry whose Obj is the same control reference, searching pictures
		/// first; when none matches, it returns a new empty CouponObjectData instead of null.
		/// </summary>
		private DataAccess.CouponObjectData getcouponobjectfromO(object obj)
		{
			foreach (DataAccess.CouponObjectData DOL in Pic_al)
			{
				if (DOL.Obj == obj)
					return DOL;
			}

			foreach (DataAccess.CouponObjectData DOL in Text_al)
			{
				if (DOL.Obj == obj)
					return DOL;
			}
			return new DataAccess.CouponObjectData();
		}
		
		/// <summary>
		/// Writes the control's current size and location into its CouponDataRow and returns it;
		/// for labels it also stores font name, font size and back color as ARGB. Returns null when
		/// the control is in neither list.
		/// </summary>
		private DataAccess.CouponDataRow GetDataFromObject(object Obj)
		{
			foreach (DataAccess.CouponObjectData DOL in Pic_al)
			{
				if (DOL.Obj == Obj)
				{
					DOL.CouD.H = ((System.Windows.Forms.PictureBox)Obj).Size.Height;
					DOL.CouD.W = ((System.Windows.Forms.PictureBox)Obj).Size.Width;
					DOL.CouD.X = ((System.Windows.Forms.PictureBox)Obj).Location.X;
					DOL.CouD.Y = ((System.Windows.Forms.PictureBox)Obj).Location.Y;
					return DOL.CouD;
				}
			}
			foreach (DataAccess.CouponObjectData DOL in Text_al)
			{
				if (DOL.Obj == Obj)
				{
					// A DataGridView in Text_al makes the Label cast throw, so for grids only size
					// and location are stored.
					try
					{
						DOL.CouD.H = ((System.Windows.Forms.Label)Obj).Size.Height;
						DOL.CouD.W = ((System.Windows.Forms.Label)Obj).Size.Width;
						DOL.CouD.X = ((System.Windows.Forms.Label)Obj).Location.X;
						DOL.CouD.Y = ((System.Windows.Forms.Label)Obj).Location.Y;

						DOL.CouD.FontName = ((System.Windows.Forms.Label)Obj).Font.Name;
						DOL.CouD.FontSiza = ((System.Windows.Forms.Label)Obj).Font.Size;
                        DOL.CouD.BackColor = ((System.Windows.Forms.Label)Obj).BackColor.ToArgb();
					}


					catch
					{
						DOL.CouD.H = ((System.Windows.Forms.DataGridView)Obj).Size.Height;
						DOL.CouD.W = ((System.Windows.Forms.DataGridView)Obj).Size.Width;
						DOL.CouD.X = ((System.Windows.Forms.DataGridView)Obj).Location.X;
						DOL.CouD.Y = ((System.Windows.Forms.DataGridView)Obj).Location.Y;
					}
					return DOL.CouD;
				}
			}
			return null;
		}
		
		private void Properties_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Codes 0 to 8 map row by row onto a 3x3 grid (top, middle, bottom by left, center,
		/// right); for example, 5 is row 1, column 2, MiddleRight. Codes 9, 10 and 11 map onto the
		/// center column like 1, 4 and 7, and any other code leaves TextAlign unchanged.
		/// </summary>
		private void setAlignment(System.Windows.Forms.Label t, int TextAlign)
		{
			switch (TextAlign)
			{
				case 0:
					t.TextAlign = ContentAlignment.TopLeft;
					break;
				case 1:
				case 9:
					t.TextAlign = ContentAlignment.TopCenter;
					break;
				case 2:
					t.TextAlign = ContentAlignment.TopRight;
					break;
				case 3:
					t.TextAlign = ContentAlignment.MiddleLeft;
					break;
				case 4:
				case 10:
					t.TextAlign = ContentAlignment.MiddleCenter;
					break;
				case 5:
					t.TextAlign = ContentAlignment.MiddleRight;
					break;
				case 6:
					t.TextAlign = ContentAlignment.BottomLeft;
					break;
				case 7:
				case 11:
					t.TextAlign = ContentAlignment.BottomCenter;
					break;
				case 8:
					t.TextAlign = ContentAlignment.BottomRight;
					break;
			}
		}

		/// <summary>
		/// Sets drug and clears drug1 and drug3 before the empty check, so the flags change even
		/// when no drag starts; the list view itself is passed as the drag data.
		/// </summary>
		private void listView3_MouseDown(object sender, MouseEventArgs e)
		{
			drug = true;
			drug1 = false;
			drug3 = false;
			if (listView3.Items.Count == 0)
				return;
			this.DoDragDrop(sender, DragDropEffects.All);
		}

		/// <summary>
		/// Handles a press on a placed label. A press on its edge column prepares a resize or move,
		/// and any other press updates the selection, records the clicked object and enables
		/// alignment only for a multi-object selection.
		/// </summary>
		public void Text_MouseDown(object sender, MouseEventArgs e)
		{
			groupBox4.Visible = true;
			// e.X + 1 equals 0 when e.X is -1, and equals the width on the last pixel column; for
			// a label 120 pixels wide, e.X of 119 takes this branch.
			if (e.X + 1 == 0 || e.X + 1 == ((System.Windows.Forms.Label)sender).Width)
			{
				// The edge branch leaves the selection unchanged and does not refresh CouponD or
				// LablBox.
				mousedown = true;
				mousemo = true;
				PrevX = e.X;
				PrevY = e.Y;
			}
			else
			{
				// Ctrl-click adds the label to the selection and outlines it; clicking it again
				// with Ctrl does not remove it.
				if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
				{
					if (!selectedlable.Contains(sender))
					{
						selectedlable.Add(sender);
						System.Windows.Forms.Label added = (System.Windows.Forms.Label)sender;
						ob.DrawRectangle(Pens.Black, added.Location.X - 1, added.Location.Y - 1, added.Width + 1, added.Height + 1);
					}
					mousedown = true;
				}
				else if (selectedlable.Contains(sender))
				{
					mousedown = true;
				}
				else
				{
					// A plain click on an unselected label erases every outline, clears both lists
					// and selects only this label.
					for (int i = 0; i < selectedlable.Count; i++)
					{
						try
						{
							System.Windows.Forms.Label lbl = (System.Windows.Forms.Label)selectedlable[i];
							ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), lbl.Location.X - 1, lbl.Location.Y - 1, lbl.Width + 1, lbl.Height + 1);
						}
						catch
						{
							System.Windows.Forms.DataGridView grid = (System.Windows.Forms.DataGridView)selectedlable[i];
							ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), grid.Location.X - 1, grid.Location.Y - 1, grid.Width + 1, grid.Height + 1);
						}
					}
					for (int i = 0; i < selectedpic.Count; i++)
					{
						System.Windows.Forms.PictureBox pic = (System.Windows.Forms.PictureBox)selectedpic[i];
						ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), pic.Location.X - 1, pic.Location.Y - 1, pic.Width + 1, pic.Height + 1);
					}
					selectedlable.Clear();
					selectedpic.Clear();
					selectedlable.Add(sender);
					mousedown = true;
					System.Windows.Forms.Label current = (System.Windows.Forms.Label)sender;
					ob.DrawRectangle(Pens.Black, current.Location.X - 1, current.Location.Y - 1, current.Width + 1, current.Height + 1);
				}

				CouponD = GetDataFromObject(sender);
				// Types not listed, such as 2 or 8, keep the previous ObjectType.
				switch (CouponD.Type)
				{
					case 1:
						ObjectType = "text";
						break;
					case 3:
						ObjectType = "emp";
						break;
					case 4:
						ObjectType = "colN";
						break;
					case 5:
						ObjectType = "colV";
						break;
					case 6:
						ObjectType = "dTable";
						break;
					case 7:
						ObjectType = "cTable";
						break;
				}
				LablBox = (System.Windows.Forms.Label)sender;
				// Records the press position inside the label for later mouse handling.
				PrevX = e.X;
				PrevY = e.Y;
			}

			// Enabled only with two or more labels or grids selected and no picture; with a single
			// label, for example, the buttons stay disabled.
			EnableAlignButtons(selectedlable.Count > 1 && selectedpic.Count == 0);
		}
		
		#endregion

	}
}
