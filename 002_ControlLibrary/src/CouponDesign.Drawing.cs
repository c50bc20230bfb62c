/*
 * Rebuilds a saved coupon layout on the design panel, and supplies two selection tools: one gives
 * selected elements the same width, the other lines up their right edges. On load, each row
 * fetched for the design GUID goes to a draw method chosen by its Type code. That method creates a
 * WinForms control at the stored position and size, wires the shared mouse and drag handlers, and
 * adds it to DesAreaPanel. It then records a CouponObjectData that pairs the control with the row,
 * in Text_al for text and grids or Pic_al for images. Rows whose picture or barcode cannot be
 * drawn are queued in Delete_AL. The sizing and alignment handlers read the shared selection lists
 * selectedlable and selectedpic and the optional reference control selectedfirst.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;
using System.IO;
namespace ControlLibrary
{
	/// <summary>
	/// Summary description for CouponDesign.
	/// </summary>
	public partial class CouponDesign : BaseForm
	{
		#region DrawFunctions
		/// <summary>
		/// Called from the load handler for type codes 1, 3, 4, 5 and 6. Type 6 becomes a
		/// DataGridView; every other type becomes a Label whose text may be replaced below
		/// according to its type.
		/// </summary>
		private void DrawLabel(CouponDataRow d)
		{
			// The grid is fixed in shape: it has no scroll bars, headers or user resizing, and its
			// light blue background sets it apart from labels on the panel.
			if (d.Type == 6)
			{
				DataGridView GridTable = new DataGridView();
				GridTable.Text = d.StrValue == null ? "" : d.StrValue;
				GridTable.AllowDrop = true;
				GridTable.AutoSize = false;
				GridTable.Location = new Point(d.X, d.Y);
				GridTable.Size = new Size(d.W, d.H);
				GridTable.MouseDown += new MouseEventHandler(table_MouseDown);
				GridTable.MouseUp += new MouseEventHandler(table_Mouseup);
				GridTable.MouseMove += new MouseEventHandler(table_MouseMove);
				GridTable.Click += new EventHandler(table_Click);
				GridTable.ScrollBars = ScrollBars.None;
				GridTable.AllowUserToResizeColumns = false;
				GridTable.AllowUserToResizeRows = false;
				GridTable.ColumnHeadersVisible = false;
				GridTable.RowHeadersVisible = false;
				GridTable.BackColor = Color.LightBlue;
				// The cast to int drops any fraction of the stored size, so a size of 10.5 is
				// drawn at 10.
				GridTable.Font = new Font(d.FontName, (int)d.FontSiza);
				DesAreaPanel.Controls.Add(GridTable);
				GridTable.BringToFront();
				// The record starts with an empty row, which is replaced at once by the result of
				// d.Copy(), so the control is paired with that object rather than with d itself.
				CouponObjectData lbox = new CouponObjectData(GridTable, new CouponDataRow());
				lbox.CouD = d.Copy();
				// A single border is shown only when all four border flags equal 1; any other mix,
				// such as three sides set, leaves the control without a border.
				if (d.BorderBottom == 1 && d.BorderLeft == 1 && d.BorderRight == 1 && d.BorderTop == 1)
				{ GridTable.BorderStyle = BorderStyle.FixedSingle; }
				Text_al.Add(lbox);
				// The column details are looked up by the row's GUID after the record is already
				// in Text_al, so they attach to the same object the list holds.
				lbox.CouD.Children = AttendanceParamData.GetCouponColDetails(lbox.CouD.GUID);
			}
			else
			{
				// Labels, unlike grids, take part in drag-and-drop and key handling.
				Label Lbox = new Label();
				Lbox.Text = d.StrValue == null ? "" : d.StrValue;
				Lbox.AllowDrop = true;
				Lbox.AutoSize = false;
				Lbox.Location = new Point(d.X, d.Y);
				Lbox.Size = new Size(d.W, d.H);
				Lbox.MouseUp += new MouseEventHandler(Text_Mouseup);
				Lbox.MouseMove += new MouseEventHandler(Text_MouseMove);
				Lbox.DragEnter += new DragEventHandler(text_DragOver);
				Lbox.Click += new EventHandler(text_Click);
				Lbox.DragDrop += new DragEventHandler(Text_DragDrop);
				Lbox.MouseDown += new MouseEventHandler(Text_MouseDown);
				// DragEnter is subscribed a second time here, so text_DragOver and allDragEnter
				// both run whenever a drag enters the label.
				Lbox.DragEnter += new DragEventHandler(allDragEnter);
				Lbox.PreviewKeyDown += new PreviewKeyDownEventHandler(T_PreviewKeyDown);
				// BackColor is stored as a packed ARGB integer and unpacked here; the grid branch
				// ignores it.
				Lbox.BackColor = Color.FromArgb(d.BackColor);
				Lbox.TextAlign = GetTextAlignment(d.TextAlign);
				Lbox.Font = new Font(d.FontName, (int)d.FontSiza);
				DesAreaPanel.Controls.Add(Lbox);
				Lbox.BringToFront();
				CouponObjectData lbox = new CouponObjectData(Lbox, new CouponDataRow());
				lbox.CouD = d.Copy();
				if (d.BorderBottom == 1 && d.BorderLeft == 1 && d.BorderRight == 1 && d.BorderTop == 1)
				{ Lbox.BorderStyle = BorderStyle.FixedSingle; }
				// Type 3 marks a data-field placeholder: for each field name listed here, the
				// label shows the field name itself in place of StrValue. A name that is not
				// listed keeps the StrValue text.
				if (d.Type == 3)
				{
					if (d.FieldName == "CardNum")
					{ Lbox.Text = "CardNum"; }
					if (d.FieldName == "EmpLatinName")
					{ Lbox.Text = "EmpLatinName"; }
					if (d.FieldName == "EmpCode")
					{ Lbox.Text = "EmpCode"; }
					if (d.FieldName == "EmpNum")
					{ Lbox.Text = "EmpNum"; }
					if (d.FieldName == "EmpName")
					{ Lbox.Text = "EmpName"; }
					if (d.FieldName == "EmpDept")
					{ Lbox.Text = "EmpDept"; }
					if (d.FieldName == "StartDate")
						{ Lbox.Text = "StartDate"; }
					if (d.FieldName == "EndDate")
						{ Lbox.Text = "EndDate"; }
					if (d.FieldName == "MonthName")
						{ Lbox.Text = "MonthName"; }
					if (d.FieldName == "Year")
						Lbox.Text = "Year";
					if (d.FieldName == "Changes")
						Lbox.Text = "Changes";
					if (d.FieldName == "DeptCode")
						Lbox.Text = "DeptCode";
				}
				// Type 4 shows the parameter name looked up by GUID_Value. Type 5 shows the same
				// name with "(Value)" appended, so two elements bound to one parameter can be told
				// apart.
				if (d.Type == 4)
				{ Lbox.Text = AttendanceParamData.Getparamname(d.GUID_Value); }
				if (d.Type == 5)
				{ Lbox.Text = AttendanceParamData.Getparamname(d.GUID_Value) + "(Value)"; }
				Text_al.Add(lbox);
			}
		}
		/// <summary>
		/// Any exception while building the picture box moves the row to Delete_AL and shows a
		/// message naming StrValue. This covers a null StrValue and image bytes that cannot be
		/// decoded.
		/// </summary>
		private void DrawPicture(CouponDataRow d)
		{
			try
			{
				// Only the last backslash-separated segment is kept as the control name, so a path
				// "C:\img\logo.png" gives the name "logo.png".
				string[] f = d.StrValue.Split('\\');
				PictureBox PicBox = new PictureBox();
				PicBox.Name = f[f.Length - 1];
				PicBox.AllowDrop = true;
				PicBox.SizeMode = PictureBoxSizeMode.StretchImage;
				PicBox.Location = new Point(d.X, d.Y);
				// With no stored image bytes, the box is still placed and sized, but it stays
				// empty.
				if (d.image != null)
				{
					MemoryStream ms = new MemoryStream(d.image);
					PicBox.Image = Image.FromStream(ms);
				}
				PicBox.Size = new Size(d.W, d.H);
				PicBox.MouseDown += new MouseEventHandler(Pic_MouseDown);
				PicBox.MouseMove += new MouseEventHandler(Pic_MouseMove);
				PicBox.MouseUp += new MouseEventHandler(pic_Mouseup);
				PicBox.MouseClick += new MouseEventHandler(pic_Click);
				PicBox.BringToFront();
				DesAreaPanel.Controls.Add(PicBox);
				CouponObjectData pbox = new CouponObjectData(PicBox, new CouponDataRow());
				pbox.CouD = d.Copy();
				Pic_al.Add(pbox);
			}
			catch(Exception)
			{
				Delete_AL.Add(d);
				MessageBox.Show("The file \"" + d.StrValue + "\"was not found");
			}
		}
		/// <summary>
		/// The barcode box first gets a blank bitmap of the stored size, which is then replaced by
		/// the generated image. A width or height of zero makes the Bitmap constructor throw, and
		/// the row is then queued in Delete_AL like a failed picture.
		/// </summary>
		private void DrawBarcode(CouponDataRow d)
		{
			try
			{
				PictureBox PicBox = new PictureBox();
				PicBox.AllowDrop = true;
				PicBox.SizeMode = PictureBoxSizeMode.StretchImage;
				PicBox.Location = new Point(d.X, d.Y);
				Image img = new Bitmap(d.W, d.H);
				PicBox.Image = img;
				PicBox.Size = new Size(d.W, d.H);
				PicBox.MouseDown += new MouseEventHandler(Pic_MouseDown);
				PicBox.MouseMove += new MouseEventHandler(Pic_MouseMove);
				PicBox.MouseUp += new MouseEventHandler(pic_Mouseup);
				PicBox.MouseClick += new MouseEventHandler(pic_Click);
				PicBox.BringToFront();
				DesAreaPanel.Controls.Add(PicBox);
				CouponObjectData pbox = new CouponObjectData(PicBox, new CouponDataRow());
				pbox.CouD = d.Copy();
				// Both calls receive the record's row, pbox.CouD, not the row d that was passed
				// in.
				WriteBacodePropToInterface(pbox.CouD);
				PicBox.Image = GetBarcodeImage(pbox.CouD);
				Pic_al.Add(pbox);
			}
			catch(Exception)
			{
				Delete_AL.Add(d);
				MessageBox.Show("The file \"" + d.StrValue + "\"was not found");
			}
		}
		//entire LOAD
		private void CouponDesign_Load(object sender, System.EventArgs e)
		{
			// The LablBox and PicBox fields are reset to fresh controls; the draw methods use
			// their own locals of the same names, so these fields are not the controls added to
			// the panel.
			LablBox = new Label();
			PicBox = new PictureBox();
			// Type 2 draws a picture and type 8 a barcode; types 1 and 3 to 6 go to DrawLabel. Any
			// other code, such as 7, matches no case and is skipped.
			foreach (CouponObjectData d in AttendanceParamData.GetCouponDetails(this.designguid))
			{
				switch (d.CouD.Type)
				{
					case 2: this.DrawPicture(d.CouD);
						break;
					case 8: this.DrawBarcode(d.CouD);
						break;
					case 1:
					case 3:
					case 4:
					case 5:
					case 6: this.DrawLabel(d.CouD);
						break;
				}
			}
		}
		#endregion

		/// <summary>
		/// Gives every selected text element the width of the first one in selectedlable. Each
		/// entry is cast to Control, so labels and grids are handled alike.
		/// </summary>
		private void button7_Click(object sender, System.EventArgs e)
		{
			// The loop starts at index 0, so the first entry is given its own width and keeps it;
			// an empty list changes nothing.
			for (int i = 0; i < this.selectedlable.Count; i++)
			{
				try
				{
					((Control)this.selectedlable[i]).Width = ((Control)this.selectedlable[0]).Width;
				}
				catch
				{
					((DataGridView)this.selectedlable[i]).Width = ((DataGridView)this.selectedlable[0]).Width;
				}
			}
			// Pictures are sized to the first selected picture, not to the first label. For
			// example, with a first label 120 wide and a first picture 80 wide, labels become 120
			// and pictures 80.
			for (int i = 0; i < this.selectedpic.Count; i++)
			{ ((PictureBox)this.selectedpic[i]).Width = ((PictureBox)this.selectedpic[0]).Width; }
		}

		/// <summary>
		/// Moves each selected element sideways so that its right edge meets the reference's right
		/// edge, leaving Y unchanged. The reference is selectedfirst when it is set, or else the
		/// first entry of the list being aligned. New X = ref.X + (ref.Width - item.Width): a
		/// reference at X 50 that is 200 wide, with an item 80 wide, gives X 170, and both right
		/// edges end at 250.
		/// </summary>
		private void AlignRight_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < this.selectedlable.Count; i++)
			{
				#region First Selected Will Be The Base
				// This block first assumes a Label item. If a cast fails because an entry is a
				// DataGridView, control jumps to the catch, which repeats the work with grid
				// casts. The cast fails while the first call's arguments are being evaluated, so
				// nothing is drawn for that item before the jump.
				try
				{
					if (this.selectedfirst == null)
					{
						// The outline from X-1 to X+W and Y-1 to Y+H lies one pixel outside the
						// control. It is painted over in the panel's background color to erase the
						// old selection mark, and then redrawn in black at the new position.
						ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
							((Label)this.selectedlable[i]).Location.X - 1,
							((Label)this.selectedlable[i]).Location.Y - 1,
							((Label)this.selectedlable[i]).Width + 1,
							((Label)this.selectedlable[i]).Height + 1);
						((Label)this.selectedlable[i]).Location =
							new Point(((Label)this.selectedlable[0]).Location.X + (((Label)this.selectedlable[0]).Width - ((Label)this.selectedlable[i]).Width), ((Label)this.selectedlable[i]).Location.Y);
						ob.DrawRectangle(Pens.Black,
							((Label)this.selectedlable[i]).Location.X - 1,
							((Label)this.selectedlable[i]).Location.Y - 1,
							((Label)this.selectedlable[i]).Width + 1,
							((Label)this.selectedlable[i]).Height + 1);
					}
					else
					{
						// These are separate type checks rather than else-if. If selectedfirst is
						// none of Label, PictureBox or DataGridView, the item is not moved.
						if (this.selectedfirst is Label)
						{
							ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
								((Label)this.selectedlable[i]).Location.X - 1,
								((Label)this.selectedlable[i]).Location.Y - 1,
								((Label)this.selectedlable[i]).Width + 1,
								((Label)this.selectedlable[i]).Height + 1);
							((Label)this.selectedlable[i]).Location =
								new Point(((Label)this.selectedfirst).Location.X + (((Label)this.selectedfirst).Width - ((Label)this.selectedlable[i]).Width), ((Label)this.selectedlable[i]).Location.Y);
							ob.DrawRectangle(Pens.Black,
								((Label)this.selectedlable[i]).Location.X - 1,
								((Label)this.selectedlable[i]).Location.Y - 1,
								((Label)this.selectedlable[i]).Width + 1,
								((Label)this.selectedlable[i]).Height + 1);
						}
						if (this.selectedfirst is PictureBox)
						{
							ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
								((Label)this.selectedlable[i]).Location.X - 1,
								((Label)this.selectedlable[i]).Location.Y - 1,
								((Label)this.selectedlable[i]).Width + 1,
								((Label)this.selectedlable[i]).Height + 1);
							((Label)this.selectedlable[i]).Location =
								new Point(((PictureBox)this.selectedfirst).Location.X + (((PictureBox)this.selectedfirst).Width - ((Label)this.selectedlable[i]).Width), ((Label)this.selectedlable[i]).Location.Y);
							ob.DrawRectangle(Pens.Black,
								((Label)this.selectedlable[i]).Location.X - 1,
								((Label)this.selectedlable[i]).Location.Y - 1,
								((Label)this.selectedlable[i]).Width + 1,
								((Label)this.selectedlable[i]).Height + 1);
						}
						if (this.selectedfirst is DataGridView)
						{
							ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
								((Label)this.selectedlable[i]).Location.X - 1,
								((Label)this.selectedlable[i]).Location.Y - 1,
								((Label)this.selectedlable[i]).Width + 1,
								((Label)this.selectedlable[i]).Height + 1);
							((Label)this.selectedlable[i]).Location =
								new Point(((DataGridView)this.selectedfirst).Location.X + (((DataGridView)this.selectedfirst).Width - ((Label)this.selectedlable[i]).Width), ((Label)this.selectedlable[i]).Location.Y);
							ob.DrawRectangle(Pens.Black,
								((Label)this.selectedlable[i]).Location.X - 1,
								((Label)this.selectedlable[i]).Location.Y - 1,
								((Label)this.selectedlable[i]).Width + 1,
								((Label)this.selectedlable[i]).Height + 1);
						}
					}
				}
				catch
				{
					// With no selectedfirst, the nested attempts cover the other pairings of item
					// and first entry in turn: a grid against a grid, a label against a grid, and
					// a grid against a label. A label against a first-entry grid is erased before
					// its cast fails, which is why the second attempt erases again.
					if (this.selectedfirst == null)
					{
						try
						{
							ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
								((DataGridView)this.selectedlable[i]).Location.X - 1,
								((DataGridView)this.selectedlable[i]).Location.Y - 1,
								((DataGridView)this.selectedlable[i]).Width + 1,
								((DataGridView)this.selectedlable[i]).Height + 1);
							((DataGridView)this.selectedlable[i]).Location =
								new Point(((DataGridView)this.selectedlable[0]).Location.X + (((DataGridView)this.selectedlable[0]).Width - ((DataGridView)this.selectedlable[i]).Width), ((DataGridView)this.selectedlable[i]).Location.Y);
							ob.DrawRectangle(Pens.Black,
								((DataGridView)this.selectedlable[i]).Location.X - 1,
								((DataGridView)this.selectedlable[i]).Location.Y - 1,
								((DataGridView)this.selectedlable[i]).Width + 1,
								((DataGridView)this.selectedlable[i]).Height + 1);
						}
						catch
						{
							try
							{
								ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
									((Label)this.selectedlable[i]).Location.X - 1,
									((Label)this.selectedlable[i]).Location.Y - 1,
									((Label)this.selectedlable[i]).Width + 1,
									((Label)this.selectedlable[i]).Height + 1);
								((Label)this.selectedlable[i]).Location =
									new Point(((DataGridView)this.selectedlable[0]).Location.X + (((DataGridView)this.selectedlable[0]).Width - ((Label)this.selectedlable[i]).Width), ((Label)this.selectedlable[i]).Location.Y);
								ob.DrawRectangle(Pens.Black,
									((Label)this.selectedlable[i]).Location.X - 1,
									((Label)this.selectedlable[i]).Location.Y - 1,
									((Label)this.selectedlable[i]).Width + 1,
									((Label)this.selectedlable[i]).Height + 1);
							}
							catch
							{
								ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
									((DataGridView)this.selectedlable[i]).Location.X - 1,
									((DataGridView)this.selectedlable[i]).Location.Y - 1,
									((DataGridView)this.selectedlable[i]).Width + 1,
									((DataGridView)this.selectedlable[i]).Height + 1);
								((DataGridView)this.selectedlable[i]).Location =
									new Point(((Label)this.selectedlable[0]).Location.X + (((Label)this.selectedlable[0]).Width - ((DataGridView)this.selectedlable[i]).Width), ((DataGridView)this.selectedlable[i]).Location.Y);
								ob.DrawRectangle(Pens.Black,
									((DataGridView)this.selectedlable[i]).Location.X - 1,
									((DataGridView)this.selectedlable[i]).Location.Y - 1,
									((DataGridView)this.selectedlable[i]).Width + 1,
									((DataGridView)this.selectedlable[i]).Height + 1);
							}
						}
					}
					else
					{
						// With selectedfirst set, this branch handles grid items, using the same
						// right-edge formula for each reference type.
						if (this.selectedfirst is Label)
						{
							ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
								((DataGridView)this.selectedlable[i]).Location.X - 1,
								((DataGridView)this.selectedlable[i]).Location.Y - 1,
								((DataGridView)this.selectedlable[i]).Width + 1,
								((DataGridView)this.selectedlable[i]).Height + 1);
							((DataGridView)this.selectedlable[i]).Location =
								new Point(((Label)this.selectedfirst).Location.X + (((Label)this.selectedfirst).Width - ((DataGridView)this.selectedlable[i]).Width), ((DataGridView)this.selectedlable[i]).Location.Y);
							ob.DrawRectangle(Pens.Black,
								((DataGridView)this.selectedlable[i]).Location.X - 1,
								((DataGridView)this.selectedlable[i]).Location.Y - 1,
								((DataGridView)this.selectedlable[i]).Width + 1,
								((DataGridView)this.selectedlable[i]).Height + 1);
						}
						if (this.selectedfirst is PictureBox)
						{
							ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
								((DataGridView)this.selectedlable[i]).Location.X - 1,
								((DataGridView)this.selectedlable[i]).Location.Y - 1,
								((DataGridView)this.selectedlable[i]).Width + 1,
								((DataGridView)this.selectedlable[i]).Height + 1);
							((DataGridView)this.selectedlable[i]).Location =
								new Point(((PictureBox)this.selectedfirst).Location.X + (((PictureBox)this.selectedfirst).Width - ((DataGridView)this.selectedlable[i]).Width), ((DataGridView)this.selectedlable[i]).Location.Y);
							ob.DrawRectangle(Pens.Black,
								((DataGridView)this.selectedlable[i]).Location.X - 1,
								((DataGridView)this.selectedlable[i]).Location.Y - 1,
								((DataGridView)this.selectedlable[i]).Width + 1,
								((DataGridView)this.selectedlable[i]).Height + 1);
						}
						if (this.selectedfirst is DataGridView)
						{
							ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
								((DataGridView)this.selectedlable[i]).Location.X - 1,
								((DataGridView)this.selectedlable[i]).Location.Y - 1,
								((DataGridView)this.selectedlable[i]).Width + 1,
								((DataGridView)this.selectedlable[i]).Height + 1);
							((DataGridView)this.selectedlable[i]).Location =
								new Point(((DataGridView)this.selectedfirst).Location.X + (((DataGridView)this.selectedfirst).Width - ((DataGridView)this.selectedlable[i]).Width), ((DataGridView)this.selectedlable[i]).Location.Y);
							ob.DrawRectangle(Pens.Black,
								((DataGridView)this.selectedlable[i]).Location.X - 1,
								((DataGridView)this.selectedlable[i]).Location.Y - 1,
								((DataGridView)this.selectedlable[i]).Width + 1,
								((DataGridView)this.selectedlable[i]).Height + 1);
						}
					}
				}
				#endregion
			}
			// Pictures are aligned by the same steps as text, with selectedpic[0] as the reference
			// when selectedfirst is null. There is no type fallback here, because every entry is
			// cast to PictureBox.
			for (int i = 0; i < this.selectedpic.Count; i++)
			{
				if (this.selectedfirst == null)
				{
					ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
						((PictureBox)this.selectedpic[i]).Location.X - 1,
						((PictureBox)this.selectedpic[i]).Location.Y - 1,
						((PictureBox)this.selectedpic[i]).Width + 1,
						((PictureBox)this.selectedpic[i]).Height + 1);
					((PictureBox)this.selectedpic[i]).Location =
						new Point(((PictureBox)this.selectedpic[0]).Location.X + (((PictureBox)this.selectedpic[0]).Width - ((PictureBox)this.selectedpic[i]).Width), ((PictureBox)this.selectedpic[i]).Location.Y);
					ob.DrawRectangle(Pens.Black,
						((PictureBox)this.selectedpic[i]).Location.X - 1,
						((PictureBox)this.selectedpic[i]).Location.Y - 1,
						((PictureBox)this.selectedpic[i]).Width + 1,
						((PictureBox)this.selectedpic[i]).Height + 1);
				}
				else
				{
					if (this.selectedfirst is Label)
					{
						ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
							((PictureBox)this.selectedpic[i]).Location.X - 1,
							((PictureBox)this.selectedpic[i]).Location.Y - 1,
							((PictureBox)this.selectedpic[i]).Width + 1,
							((PictureBox)this.selectedpic[i]).Height + 1);
						((PictureBox)this.selectedpic[i]).Location =
							new Point(((Label)this.selectedfirst).Location.X + (((Label)this.selectedfirst).Width - ((PictureBox)this.selectedpic[i]).Width), ((PictureBox)this.selectedpic[i]).Location.Y);
						ob.DrawRectangle(Pens.Black,
							((PictureBox)this.selectedpic[i]).Location.X - 1,
							((PictureBox)this.selectedpic[i]).Location.Y - 1,
							((PictureBox)this.selectedpic[i]).Width + 1,
							((PictureBox)this.selectedpic[i]).Height + 1);
					}
					if (this.selectedfirst is PictureBox)
					{
						ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
							((PictureBox)this.selectedpic[i]).Location.X - 1,
							((PictureBox)this.selectedpic[i]).Location.Y - 1,
							((PictureBox)this.selectedpic[i]).Width + 1,
							((PictureBox)this.selectedpic[i]).Height + 1);
						((PictureBox)this.selectedpic[i]).Location =
							new Point(((PictureBox)this.selectedfirst).Location.X + (((PictureBox)this.selectedfirst).Width - ((PictureBox)this.selectedpic[i]).Width), ((PictureBox)this.selectedpic[i]).Location.Y);
						ob.DrawRectangle(Pens.Black,
							((PictureBox)this.selectedpic[i]).Location.X - 1,
							((PictureBox)this.selectedpic[i]).Location.Y - 1,
							((PictureBox)this.selectedpic[i]).Width + 1,
							((PictureBox)this.selectedpic[i]).Height + 1);
					}
					if (this.selectedfirst is DataGridView)
					{
						ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
							((PictureBox)this.selectedpic[i]).Location.X - 1,
							((PictureBox)this.selectedpic[i]).Location.Y - 1,
							((PictureBox)this.selectedpic[i]).Width + 1,
							((PictureBox)this.selectedpic[i]).Height + 1);
						((PictureBox)this.selectedpic[i]).Location =
							new Point(((DataGridView)this.selectedfirst).Location.X + (((DataGridView)this.selectedfirst).Width - ((PictureBox)this.selectedpic[i]).Width), ((PictureBox)this.selectedpic[i]).Location.Y);
						ob.DrawRectangle(Pens.Black,
							((PictureBox)this.selectedpic[i]).Location.X - 1,
							((PictureBox)this.selectedpic[i]).Location.Y - 1,
							((PictureBox)this.selectedpic[i]).Width + 1,
							((PictureBox)this.selectedpic[i]).Height + 1);
					}
				}
			}
		}
	}
}
