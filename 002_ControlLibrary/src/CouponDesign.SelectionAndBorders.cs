/*
 * Handles the coupon design surface's mouse and property-panel events: dragging a rubber-band box
 * to highlight placed controls, removing selected items, loading a clicked item's settings into
 * the property controls, and pushing colour, font and per-side border changes back to selected
 * items. A drag starts in panel4_MouseDown, which records the start point and sets panrec.
 * panel4_MouseMove then redraws the outline and highlights each Label, PictureBox and DataGridView
 * that overlaps it, keeping the first hit in selectedfirst. text_Click and pic_Click load the
 * clicked item's data into CouponD through GetDataFromObject, with ObjectType choosing which
 * fields apply. The editing handlers act on the selectedlable and selectedpic lists, while the
 * border handlers read CouponD to decide which way to toggle; side flags use 1 for on and 0 for
 * off, shown as FixedSingle or Fixed3D on the four indicator labels.
 */
namespace ControlLibrary {
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using DataAccess;

	public partial class CouponDesign : BaseForm{

// Draw  Rectangle
		private void panel4_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {

			// The pointer is reset on every move, whether or not a drag is in progress.
			Cursor = Cursors.Arrow;
			// panrec is set by panel4_MouseDown when a left-button drag starts; until then, moves
			// only reset the cursor.
			if (panrec==true){
				
				// The pointer is down and right of the start, so the start stays the top-left
				// corner. The shape last drawn from sPrev1/sPrevY1 and the one drawn from the
				// start point are both repainted in the background colour before the new outline,
				// which makes the box follow the pointer.
				if ((e.X > sPrevX) && (e.Y>sPrevY)){
					
					// detect first Rectangle Information
					ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),sPrev1,sPrevY1, wPrevX , hPrevY);
					
					ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),sPrevX,sPrevY, wPrevX , hPrevY);
				
				
				
					// Example: start (100,50) and pointer (160,90) give a box at (100,50) of width
					// 60 and height 40. sPrev1/sPrevY1 are left alone because the erase at the
					// start point already covers this shape.
					or = new Rectangle(sPrevX ,sPrevY,e.X-sPrevX,e.Y-sPrevY);
				
				
					ob.DrawRectangle(Pens.Black,or);
				
					wPrevX=e.X-sPrevX;
					hPrevY=e.Y-sPrevY;
					
				
				}
				 else {
					// For any other direction both earlier outlines are erased first. If the
					// pointer lies exactly on the start row or column, no branch below matches, so
					// nothing new is drawn and or keeps its last value.
					ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),sPrev1,sPrevY1, wPrevX , hPrevY);
				
					ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),sPrevX,sPrevY, wPrevX , hPrevY);
				
					if (e.X<sPrevX && e.Y <sPrevY){
						ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),sPrev1,sPrevY1, wPrevX , hPrevY);
				
						// Up-left: the pointer becomes the top-left corner. Start (100,50) and
						// pointer (60,20) give (60,20,40,30), and sPrev1/sPrevY1 become (60,20) so
						// the next move can erase this shape.
						or = new Rectangle(e.X ,e.Y,sPrevX-e.X,sPrevY-e.Y);
				
						ob.DrawRectangle(Pens.Black,or);
				
						wPrevX=sPrevX-e.X;
						hPrevY=sPrevY-e.Y;
						sPrev1=e.X;
						sPrevY1=e.Y;
				
					} else if (e.X>sPrevX && e.Y<sPrevY){
			
						ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),sPrev1,sPrevY1, wPrevX , hPrevY);
				
						// Up-right: the left edge stays at the start X and the top moves to the
						// pointer Y; start (100,50) and pointer (140,30) give (100,30,40,20).
						or = new Rectangle(sPrevX ,e.Y,e.X-sPrevX,sPrevY-e.Y);
				
						ob.DrawRectangle(Pens.Black,or);
				
						wPrevX=e.X-sPrevX;
						hPrevY=sPrevY-e.Y;
						sPrev1=sPrevX;
						sPrevY1=e.Y;

					} else if (e.X<sPrevX && e.Y>sPrevY){
			
						ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),sPrev1,sPrevY1, wPrevX , hPrevY);
				
						// Down-left: the top stays at the start Y and the left edge moves to the
						// pointer X; start (100,50) and pointer (60,80) give (60,50,40,30).
						or = new Rectangle( e.X ,sPrevY ,sPrevX-e.X ,e.Y-sPrevY);
				
						ob.DrawRectangle(Pens.Black, or );
				
						wPrevX=sPrevX-e.X;
						hPrevY=e.Y-sPrevY;
						sPrev1=e.X;
						sPrevY1=sPrevY;

					}

				}

				//and Information And Select Label $$ PictureBox
				foreach(Control ctr in DesAreaPanel.Controls){
					// This is an overlap test with inclusive edges: right edge >= or.X, left edge
					// <= or's right (Width is added on both sides), bottom >= or.Y and top <= or's
					// bottom. Example: with or at (100,50,40,30), a 50x20 label at (130,70) passes
					// even though it sticks out of the box.
					if (ctr is Label){
						if (ctr.Location.X+ctr.Width >= or.X ){
							if(ctr.Location.X+ctr.Width <= or.X+or.Width+ctr.Width ){
								if (ctr.Location.Y+ctr.Height >= or.Y ){
									if (ctr.Location.Y+ctr.Height <=or.Y+or.Height+ctr.Height){
										// The highlight sits one pixel outside the control. A
										// control that fails any test gets the same outline
										// repainted in the background colour, so items that leave
										// the box lose their highlight.
										ob.DrawRectangle(Pens.Black,ctr.Location.X-1, ctr.Location.Y-1, ctr.Width+1 , ctr.Height+1 );
										// Only the first hit in DesAreaPanel.Controls order is
										// kept, because panel4_MouseDown resets selectedfirst to
										// null.
										if (selectedfirst==null){
											selectedfirst= ctr;
										} 

									} else {
										ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),ctr.Location.X-1,ctr.Location.Y-1, ctr.Width+1 , ctr.Height+1 );
									}
								} else {
									ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),ctr.Location.X-1, ctr.Location.Y-1, ctr.Width+1 , ctr.Height+1 );
								}	
							}else {
								ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),ctr.Location.X-1, ctr.Location.Y-1, ctr.Width+1 , ctr.Height+1 );
							}
						} else {
							ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),ctr.Location.X-1, ctr.Location.Y-1, ctr.Width+1 , ctr.Height+1 );
						}
					}

					// PictureBoxes get the same overlap test and highlight as Labels.
					if (ctr is PictureBox){
						if (ctr.Location.X+ctr.Width >= or.X ){
							if(ctr.Location.X+ctr.Width <= or.X+or.Width+ctr.Width ){
								if (ctr.Location.Y+ctr.Height >= or.Y ){
									if (ctr.Location.Y+ctr.Height <=or.Y+or.Height+ctr.Height){
										ob.DrawRectangle(Pens.Black,ctr.Location.X-1, ctr.Location.Y-1, ctr.Width+1 , ctr.Height+1 );
										if (selectedfirst==null){
											selectedfirst= ctr;
										} 

									} else {
										ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),ctr.Location.X-1,ctr.Location.Y-1, ctr.Width+1 , ctr.Height+1 );
									}
								} else {
									ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),ctr.Location.X-1, ctr.Location.Y-1, ctr.Width+1 , ctr.Height+1 );
								}	
							}else {
								ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),ctr.Location.X-1, ctr.Location.Y-1, ctr.Width+1 , ctr.Height+1 );
							}
						} else {
							ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),ctr.Location.X-1, ctr.Location.Y-1, ctr.Width+1 , ctr.Height+1 );
						}
					}

					// DataGridViews use the same test; a control of any other type is neither
					// highlighted nor erased.
					if (ctr is DataGridView){
						if (ctr.Location.X+ctr.Width >= or.X ){
							if(ctr.Location.X+ctr.Width <= or.X+or.Width+ctr.Width ){
								if (ctr.Location.Y+ctr.Height >= or.Y ){
									if (ctr.Location.Y+ctr.Height <=or.Y+or.Height+ctr.Height){
										ob.DrawRectangle(Pens.Black,ctr.Location.X-1, ctr.Location.Y-1, ctr.Width+1 , ctr.Height+1 );
										if (selectedfirst==null){
											selectedfirst= ctr;
										} 

									} else {
										ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),ctr.Location.X-1,ctr.Location.Y-1, ctr.Width+1 , ctr.Height+1 );
									}
								} else {
									ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),ctr.Location.X-1, ctr.Location.Y-1, ctr.Width+1 , ctr.Height+1 );
								}	
							}else {
								ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),ctr.Location.X-1, ctr.Location.Y-1, ctr.Width+1 , ctr.Height+1);
							}
						} else {
							ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),ctr.Location.X-1, ctr.Location.Y-1, ctr.Width+1 , ctr.Height+1 );
						}
					} 
				}
				// and End Rectangle
			}

		}
// start Rectangle
		private void panel4_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			// is any information select by user
			selectedfirst = null;
			// The group box is shown on any button press, but only the left button begins a drag.
			this.groupBox4.Visible = true;
			if (e.Button == MouseButtons.Left){
				// A zero-size outline at the press point is the starting shape. Zeroing wPrevX and
				// hPrevY makes the first erases in panel4_MouseMove zero-sized, even though
				// sPrev1/sPrevY1 still hold the previous drag's corner.
				or = new Rectangle( e.X,e.Y, 0, 0 );
				ob.DrawRectangle(Pens.Black,or);
				sPrevX= e.X;
				sPrevY=e.Y;
				wPrevX=0;
				hPrevY=0;
				panrec = true;
				
			}
		}

		private void button14_Click(object sender, System.EventArgs e) {
			
		}

// click in remove button in Design Tab
		private void button9_Click(object sender, System.EventArgs e) {
			// Every selected item is removed according to the single ObjectType field, not its own
			// type; an ObjectType outside these cases removes nothing.
			for(int i=0;i<selectedlable.Count;i++){
				switch(ObjectType){
					case "text":
					case "colN":
					case "colV":
					case "emp":
					case "cTable":
					case "dTable":
						// Each item is first handled as a Label, and a failed cast sends it to the
						// catch, which handles it as a DataGridView. Each removal erases the
						// highlight, takes the control off the panel, queues its data in Delete_AL
						// and drops it from Text_al.
						try{
							ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),((Label)selectedlable[i]).Location.X-1,((Label)selectedlable[i]).Location.Y-1, ((Label)selectedlable[i]).Width+1 , ((Label)selectedlable[i]).Height+1 );
							DesAreaPanel.Controls.Remove(((Label)selectedlable[i]));
							Delete_AL.Add(GetDataFromObject(((Label)selectedlable[i])));
							Text_al.Remove(getcouponobjectfromO(((Label)selectedlable[i])));
						}catch{
							ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),((DataGridView)selectedlable[i]).Location.X-1,((DataGridView)selectedlable[i]).Location.Y-1, ((DataGridView)selectedlable[i]).Width+1 , ((DataGridView)selectedlable[i]).Height+1 );
							DesAreaPanel.Controls.Remove(((DataGridView)selectedlable[i]));
							Delete_AL.Add(GetDataFromObject(((DataGridView)selectedlable[i])));
							Text_al.Remove(getcouponobjectfromO(((DataGridView)selectedlable[i])));
						}
						break;
					
					// Picture removal works on the PicBox field rather than on selectedlable[i],
					// and its data goes to Pic_al instead of Text_al.
					case "pic":
						DesAreaPanel.Controls.Remove(PicBox);
						Delete_AL.Add(GetDataFromObject(PicBox));
						Pic_al.Remove(getcouponobjectfromO(PicBox));
						break;
				}
			}
		}

		/// <summary>
		/// Clicking the list view empties both selection lists, so later edits and removals act on
		/// nothing until items are selected again.
		/// </summary>
		private void listView3_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
			selectedlable.Clear();
			selectedpic.Clear();
		}

// fill  TextA Combobox in Control Properties
		private void fillTextAComboBox(){
			// The item order is the index mapping: text_Click selects index CouponD.TextAlign, so
			// 0 is the "TopLeft" entry, 8 is "BottomRight" and 9 to 11 are the justify entries.
			// Reordering these lines changes how stored values read back.
			TextAComboBox.Items.Add(GetString("TopLeft"));
			TextAComboBox.Items.Add(GetString("TopCenter"));
			TextAComboBox.Items.Add(GetString("TopRight"));
			TextAComboBox.Items.Add(GetString("MiddleLeft"));
			TextAComboBox.Items.Add(GetString("MiddleCenter"));
			TextAComboBox.Items.Add(GetString("MiddleRight"));
			TextAComboBox.Items.Add(GetString("BottomLeft"));
			TextAComboBox.Items.Add(GetString("BottomCenter"));
			TextAComboBox.Items.Add(GetString("BottomRight"));
			TextAComboBox.Items.Add(GetString("TopJustify"));
			TextAComboBox.Items.Add(GetString("MiddleJustify"));
			TextAComboBox.Items.Add(GetString("BottomJustify"));
		}

// Click in Label
		private void text_Click(object sender, System.EventArgs e) {
			// groupBox4 and groupBox3 are enabled here; pic_Click disables them.
			this.groupBox4.Enabled =true;
			this.groupBox3.Enabled =true;
			mouseselect = true;
			ColDetailListView.Items.Clear();
			PropTabControl.TabPages.Remove(tabPage9);
			// CouponD now holds the clicked item's data and becomes the reference for the border
			// and font handlers.
			CouponD =GetDataFromObject(sender);
			// sender must be a Label; any other control throws at this cast.
			this.textBox1.Text =((Label)sender).Text;
			AttendanceParamData.AttendanceParamNode Aparan;
			// ObjectType, not the sender, decides which properties load; "pic" loads nothing
			// beyond the shared steps above.
			switch (ObjectType) {
				case "text":
					TextAComboBox.SelectedIndex = CouponD.TextAlign;
					X.Text = CouponD.X.ToString();
					Y1.Text = CouponD.Y.ToString();
					H.Text = CouponD.H.ToString();
					W.Text = CouponD.W.ToString();
					// BackColor is stored as an ARGB integer and turned back into a Color here.
					Colorpanel.BackColor = Color.FromArgb(CouponD.BackColor);
					this.fontDialog1.Font = new Font(CouponD.FontName , CouponD.FontSiza);
					//نوع البيانات
					ValueFComboBox.Text=CouponD.ValueFormat;
					// An empty stored format also clears the combo selection, so no earlier entry
					// stays chosen.
					if (CouponD.ValueFormat == ""){
						ValueFComboBox.SelectedIndex = -1;
					}
					textBox1.Text = ((Label)sender).Text;
					//نوع الحدود
					BorderWidth.Value =Convert.ToDecimal(CouponD.BorderWidth);
				
							// A side flag of 1 shows its indicator label as FixedSingle (on), and
							// any other value shows Fixed3D (off). The border handlers read these
							// indicators back to decide the control border.
							if (CouponD.BorderTop==1){
								TopLabel.BorderStyle = BorderStyle.FixedSingle;
							}else {
								TopLabel.BorderStyle =BorderStyle.Fixed3D;
							}
							if (CouponD.BorderLeft==1){
								LeftLabel.BorderStyle = BorderStyle.FixedSingle;
							}else {
								LeftLabel.BorderStyle =BorderStyle.Fixed3D;
							}
							if (CouponD.BorderRight==1){
								RightLabel.BorderStyle = BorderStyle.FixedSingle;
							}else {
								RightLabel.BorderStyle =BorderStyle.Fixed3D;
							}
							if (CouponD.BorderBottom==1){
								DownLable.BorderStyle = BorderStyle.FixedSingle;
							}else {
								DownLable.BorderStyle =BorderStyle.Fixed3D;
							}
							this.textBox1.Enabled = true;
					break;
				case "pic":
					break;
				case "emp":
					TextAComboBox.SelectedIndex = CouponD.TextAlign;
					 X.Text = CouponD.X.ToString();
					Y1.Text = CouponD.Y.ToString();
					H.Text = CouponD.H.ToString();
					W.Text = CouponD.W.ToString();
					Colorpanel.BackColor = Color.FromArgb(CouponD.BackColor);
					this.fontDialog1.Font = new Font(CouponD.FontName , CouponD.FontSiza);
					//نوع البيانات
					if (CouponD.FieldName == "StartDate" || CouponD.FieldName == "EndDate"){
						// StartDate and EndDate fields get their own four date patterns. An empty
						// format is set to "dd-MM-yy" in CouponD itself, not only in the box.
						ValueFComboBox.Items.Clear();
						ValueFComboBox.Items.Add("dd-MM-yy");
						ValueFComboBox.Items.Add("MM-dd-yy");
						ValueFComboBox.Items.Add("dd/MM/yyyy");
						ValueFComboBox.Items.Add("MM/dd/yyyy");
							if (CouponD.ValueFormat == ""){
								CouponD.ValueFormat = "dd-MM-yy";
							}
					}
					// This runs after the defaulting above, so a date field with no stored format
					// shows the default.
					ValueFComboBox.Text=CouponD.ValueFormat;
					if (CouponD.ValueFormat == ""){
						ValueFComboBox.SelectedIndex = -1;
					}
					//نوع الحدود
					BorderWidth.Value =Convert.ToDecimal(CouponD.BorderWidth);
					
					if (CouponD.BorderTop==1){
						TopLabel.BorderStyle = BorderStyle.FixedSingle;
					}else {
						TopLabel.BorderStyle =BorderStyle.Fixed3D;
					}
					if (CouponD.BorderLeft==1){
						LeftLabel.BorderStyle = BorderStyle.FixedSingle;
					}else {
						LeftLabel.BorderStyle =BorderStyle.Fixed3D;
					}
					if (CouponD.BorderRight==1){
						RightLabel.BorderStyle = BorderStyle.FixedSingle;
					}else {
						RightLabel.BorderStyle =BorderStyle.Fixed3D;
					}
					if (CouponD.BorderBottom==1){
						DownLable.BorderStyle = BorderStyle.FixedSingle;
					}else {
						DownLable.BorderStyle =BorderStyle.Fixed3D;
					}
					ValueFComboBox.Enabled=true;
					this.textBox1.Enabled=false;
					break;
				case "colN":
					TextAComboBox.SelectedIndex = CouponD.TextAlign;
					new Coupon_ColName_Properties(CouponD);
					X.Text = CouponD.X.ToString();
					Y1.Text = CouponD.Y.ToString();
					H.Text =  CouponD.H.ToString();
					W.Text =  CouponD.W.ToString();
					Colorpanel.BackColor = Color.FromArgb(CouponD.BackColor);
					this.fontDialog1.Font = new Font(CouponD.FontName , CouponD.FontSiza);
					//نوع البيانات
					ValueFComboBox.Text=CouponD.ValueFormat;
					// For column names, the text box is filled from the stored StrValue, replacing
					// the label text set earlier.
					textBox1.Text = CouponD.StrValue;
					//نوع الحدود
					BorderWidth.Value =Convert.ToDecimal(CouponD.BorderWidth);
					
					if (CouponD.BorderTop==1){
						TopLabel.BorderStyle = BorderStyle.FixedSingle;
					}else {
						TopLabel.BorderStyle =BorderStyle.Fixed3D;
					}
					if (CouponD.BorderLeft==1){
						LeftLabel.BorderStyle = BorderStyle.FixedSingle;
					}else {
						LeftLabel.BorderStyle =BorderStyle.Fixed3D;
					}
					if (CouponD.BorderRight==1){
						RightLabel.BorderStyle = BorderStyle.FixedSingle;
					}else {
						RightLabel.BorderStyle =BorderStyle.Fixed3D;
					}
					if (CouponD.BorderBottom==1){
						DownLable.BorderStyle = BorderStyle.FixedSingle;
					}else {
						DownLable.BorderStyle =BorderStyle.Fixed3D;
					}
					break;
				case "colV":
					X.Text = CouponD.X.ToString();
					Y1.Text = CouponD.Y.ToString();
					H.Text =  CouponD.H.ToString();
					W.Text =  CouponD.W.ToString();
					Colorpanel.BackColor = Color.FromArgb(CouponD.BackColor);
					this.fontDialog1.Font = new Font(CouponD.FontName , CouponD.FontSiza);
					//نوع البيانات
					ValueFComboBox.Text=CouponD.ValueFormat;
					// The attendance parameter found by GUID_Value picks the format list.
					// ValueType 0 offers "HH:mm" and "0.00", 1 offers "0.0" and 2 offers "0.00",
					// and each sets an empty ValueFormat in CouponD to its first entry.
					Aparan=AttendanceParamData.GetAttendanceParamsList(CouponD.GUID_Value);
					// Any exception raised inside this block only clears the combo selection. The
					// lookup call above is outside the try.
					try{
						if (Aparan.ValueType==0){
							ValueFComboBox.Items.Clear();
							ValueFComboBox.Items.Add("HH:mm");
							ValueFComboBox.Items.Add("0.00");
							if (CouponD.ValueFormat == ""){
								CouponD.ValueFormat = "HH:mm";
							}
						}
						if (Aparan.ValueType == 1){
							ValueFComboBox.Items.Clear();
							ValueFComboBox.Items.Add("0.0");
							if (CouponD.ValueFormat == ""){
								CouponD.ValueFormat = "0.0";
							}
						}
						if (Aparan.ValueType == 2){
							ValueFComboBox.Items.Clear();
							ValueFComboBox.Items.Add("0.00");
							if (CouponD.ValueFormat == ""){
								CouponD.ValueFormat = "0.00";
							}
						}
					} catch {
						ValueFComboBox.SelectedIndex = -1;
					}
					textBox1.Text = CouponD.StrValue;
					//نوع الحدود
					BorderWidth.Value =Convert.ToDecimal(CouponD.BorderWidth);
					
					if (CouponD.BorderTop==1){
						TopLabel.BorderStyle = BorderStyle.FixedSingle;
					}else {
						TopLabel.BorderStyle =BorderStyle.Fixed3D;
					}
					if (CouponD.BorderLeft==1){
						LeftLabel.BorderStyle = BorderStyle.FixedSingle;
					}else {
						LeftLabel.BorderStyle =BorderStyle.Fixed3D;
					}
					if (CouponD.BorderRight==1){
						RightLabel.BorderStyle = BorderStyle.FixedSingle;
					}else {
						RightLabel.BorderStyle =BorderStyle.Fixed3D;
					}
					if (CouponD.BorderBottom==1){
						DownLable.BorderStyle = BorderStyle.FixedSingle;
					}else {
						DownLable.BorderStyle =BorderStyle.Fixed3D;
					}
					ValueFComboBox.Enabled=true;
					this.textBox1.Enabled=false;
					break;
			}
		}

// Click in Pictuer
		private void pic_Click(object sender, System.EventArgs e) {
			// For pictures the two group boxes are disabled, and only position, size, borders and
			// the value text are loaded.
			mouseselect=true;
			groupBox4.Enabled = false;
			this.groupBox3.Enabled =false;
			ColDetailListView.Items.Clear();
			
			PropTabControl.TabPages.Remove(tabPage9);
			CouponD =GetDataFromObject(sender);
			X.Text = CouponD.X.ToString();
			Y1.Text = CouponD.Y.ToString();
			H.Text = CouponD.H.ToString();
			W.Text = CouponD.W.ToString();
			//نوع الحدود
			if (CouponD.BorderTop==1){
				TopLabel.BorderStyle = BorderStyle.FixedSingle;
			}else {
				TopLabel.BorderStyle =BorderStyle.Fixed3D;
			}
			if (CouponD.BorderLeft==1){
				LeftLabel.BorderStyle = BorderStyle.FixedSingle;
			}else {
				LeftLabel.BorderStyle =BorderStyle.Fixed3D;
			}
			if (CouponD.BorderRight==1){
				RightLabel.BorderStyle = BorderStyle.FixedSingle;
			}else {
				RightLabel.BorderStyle =BorderStyle.Fixed3D;
			}
			if (CouponD.BorderBottom==1){
				DownLable.BorderStyle = BorderStyle.FixedSingle;
			}else {
				DownLable.BorderStyle =BorderStyle.Fixed3D;
			}
			// PicBox shows a border only when all four side flags are 1, or whenever BorderColor
			// is 1, which overrides the side check.
			if (CouponD.BorderBottom==1 && CouponD.BorderLeft==1 && CouponD.BorderRight==1 && CouponD.BorderTop==1){
				PicBox.BorderStyle = BorderStyle.FixedSingle;
			}else{
				PicBox.BorderStyle = BorderStyle.None;
			}
			if (CouponD.BorderColor==1){
				PicBox.BorderStyle = BorderStyle.FixedSingle;
			}
			textBox1.Text = CouponD.StrValue;
			// The same CouponD is passed to WriteBacodePropToInterface after the shared fields are
			// filled.
			WriteBacodePropToInterface(CouponD);
		}

// change the Color
		private void Colorpanel_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e) {
			// Nothing changes unless the dialog returns OK.
			if (colorDialog1.ShowDialog()==DialogResult.OK){
				for (int i=0;i<selectedlable.Count;i++){
					
					// Items that are not Labels fail the cast and are skipped by the empty catch,
					// so they keep their colour. After the loop, CouponD holds the last label's
					// data.
					try{
						CouponD=GetDataFromObject(((Label)selectedlable[i]));
						Colorpanel.BackColor = colorDialog1.Color;
						CouponD.BackColor = Colorpanel.BackColor.ToArgb();
						((Label)selectedlable[i]).BackColor =Colorpanel.BackColor;
					}
					catch {
					}
				}
			}
		}
		private void Font_Click(object sender, System.EventArgs e) {
			// Failures outside the per-item loop, such as in the dialog, are swallowed by the
			// outer catch.
			try{
				if (fontDialog1.ShowDialog() != DialogResult.OK){
					return;
				}
			
				// The chosen font is written only to the CouponD loaded last. Each selected Label
				// gets the new font, and other items are skipped by the inner catch.
				CouponD.FontName =fontDialog1.Font.Name;
				CouponD.FontSiza =fontDialog1.Font.Size;
				for (int i=0;i<selectedlable.Count;i++){
				
					try{
						((Label)selectedlable[i]).Font = new Font(CouponD.FontName , CouponD.FontSiza);
					}catch {
					}
				
				}
			}
			catch{}	
		}
		// Top Right Left Down Border

		private void BorderUp_Click(object sender, System.EventArgs e) {
			// CouponD stays null until an item has been clicked, and without it there is no flag
			// to toggle from.
			if (CouponD == null){
				return;
			}
			// The last-loaded item's BorderTop sets the direction for every selected item: 0 turns
			// the top side on for all of them, and any other value turns it off. If both lists are
			// empty, no flag changes and only the indicator flips.
			if (CouponD.BorderTop ==0){
				for (int i=0;i<selectedlable.Count;i++){
					// CouponD is reassigned for each item, so after the loops it refers to the
					// last selected item's data.
					CouponD=GetDataFromObject(selectedlable[i]);
					CouponD.BorderTop = 1;
				}
				for (int i=0;i<selectedpic.Count;i++){
					CouponD=GetDataFromObject(selectedpic[i]);
					CouponD.BorderTop = 1;
				}
				TopLabel.BorderStyle = BorderStyle.FixedSingle;
				// A control border is all-or-nothing, so it is shown only when all four indicators
				// are on. Example: right, left and bottom are already on and top has just turned
				// on, so every selected control gets FixedSingle.
				if (TopLabel.BorderStyle == BorderStyle.FixedSingle && RightLabel.BorderStyle == BorderStyle.FixedSingle && LeftLabel.BorderStyle == BorderStyle.FixedSingle && DownLable.BorderStyle == BorderStyle.FixedSingle){
					for (int i=0;i<selectedlable.Count;i++){
						// Labels and DataGridViews share selectedlable; the Label cast is tried
						// first, and a failure falls back to DataGridView.
						try{
							((Label)selectedlable[i]).BorderStyle = BorderStyle.FixedSingle;
						}catch{
							((DataGridView)selectedlable[i]).BorderStyle = BorderStyle.FixedSingle;
						}
					}
					for (int i=0;i<selectedpic.Count;i++){
						((PictureBox)selectedpic[i]).BorderStyle = BorderStyle.FixedSingle;
					}
				}
			}
			else{
				
				
				
				for (int i=0;i<selectedlable.Count;i++){
					CouponD=GetDataFromObject(selectedlable[i]);
					CouponD.BorderTop =0;
				}
				for (int i=0;i<selectedpic.Count;i++){
					CouponD=GetDataFromObject(selectedpic[i]);
					CouponD.BorderTop = 0;
				}
				TopLabel.BorderStyle =BorderStyle.Fixed3D;
				
				// TopLabel has just been set to Fixed3D, so this test always holds and turning off
				// any side removes the whole visible border.
				if (TopLabel.BorderStyle != BorderStyle.FixedSingle || RightLabel.BorderStyle != BorderStyle.FixedSingle || LeftLabel.BorderStyle != BorderStyle.FixedSingle || DownLable.BorderStyle != BorderStyle.FixedSingle){
					
					for (int i=0;i<selectedlable.Count;i++){
						try{
							((Label)selectedlable[i]).BorderStyle = BorderStyle.None;
						}catch{
							((DataGridView)selectedlable[i]).BorderStyle = BorderStyle.None;
						}
					}
					for (int i=0;i<selectedpic.Count;i++){
						((PictureBox)selectedpic[i]).BorderStyle = BorderStyle.None;
					}
				}
			}
		}

		private void BorderRight_Click(object sender, System.EventArgs e) {
			if (CouponD == null){
				return;
			}
			// This is the same toggle as BorderUp_Click for the right side: the last-loaded item's
			// BorderRight sets the direction for all selected items.
			if (CouponD.BorderRight ==0){
				for (int i=0;i<selectedlable.Count;i++){
					CouponD=GetDataFromObject(selectedlable[i]);
					CouponD.BorderRight = 1;
				}
				for (int i=0;i<selectedpic.Count;i++){
					CouponD=GetDataFromObject(selectedpic[i]);
					CouponD.BorderRight = 1;
				}
				RightLabel.BorderStyle = BorderStyle.FixedSingle;
				// The visible border appears only when all four indicators show FixedSingle.
				if (TopLabel.BorderStyle == BorderStyle.FixedSingle && RightLabel.BorderStyle == BorderStyle.FixedSingle && LeftLabel.BorderStyle == BorderStyle.FixedSingle && DownLable.BorderStyle == BorderStyle.FixedSingle){
					for (int i=0;i<selectedlable.Count;i++){
						try{
							((Label)selectedlable[i]).BorderStyle = BorderStyle.FixedSingle;
						}catch{
							((DataGridView)selectedlable[i]).BorderStyle = BorderStyle.FixedSingle;
						}
					}
					for (int i=0;i<selectedpic.Count;i++){
						((PictureBox)selectedpic[i]).BorderStyle = BorderStyle.FixedSingle;
					}
				}	
			}
			else{
				for (int i=0;i<selectedlable.Count;i++){
					CouponD=GetDataFromObject(selectedlable[i]);
					CouponD.BorderRight =0;
				}
				for (int i=0;i<selectedpic.Count;i++){
					CouponD=GetDataFromObject(selectedpic[i]);
					CouponD.BorderRight = 0;
				}				RightLabel.BorderStyle =BorderStyle.Fixed3D;
				
				// This always holds once RightLabel is Fixed3D, so every selected control loses
				// its border while the other side flags keep their values.
				if (TopLabel.BorderStyle != BorderStyle.FixedSingle || RightLabel.BorderStyle != BorderStyle.FixedSingle || LeftLabel.BorderStyle != BorderStyle.FixedSingle || DownLable.BorderStyle != BorderStyle.FixedSingle){
					
					for (int i=0;i<selectedlable.Count;i++){
						try{
							((Label)selectedlable[i]).BorderStyle = BorderStyle.None;
						}catch{
							((DataGridView)selectedlable[i]).BorderStyle = BorderStyle.None;
						}
					}
					
					for (int i=0;i<selectedpic.Count;i++){
						((PictureBox)selectedpic[i]).BorderStyle = BorderStyle.None;
					}
				}
			}
		}

		private void BorderDown_Click(object sender, System.EventArgs e) {
			if (CouponD == null){
				return;
			}
			// This is the bottom-side version of the same toggle, using BorderBottom and the
			// DownLable indicator.
			if (CouponD.BorderBottom ==0){
				for (int i=0;i<selectedlable.Count;i++){
					CouponD=GetDataFromObject(selectedlable[i]);
					CouponD.BorderBottom = 1;
				}
				for (int i=0;i<selectedpic.Count;i++){
					CouponD=GetDataFromObject(selectedpic[i]);
					CouponD.BorderBottom = 1;
				}
				DownLable.BorderStyle = BorderStyle.FixedSingle;
				if (TopLabel.BorderStyle == BorderStyle.FixedSingle && RightLabel.BorderStyle == BorderStyle.FixedSingle && LeftLabel.BorderStyle == BorderStyle.FixedSingle && DownLable.BorderStyle == BorderStyle.FixedSingle){
					for (int i=0;i<selectedlable.Count;i++){
						try{
							((Label)selectedlable[i]).BorderStyle = BorderStyle.FixedSingle;
						}catch{
							((DataGridView)selectedlable[i]).BorderStyle = BorderStyle.FixedSingle;
						}
					}
					for (int i=0;i<selectedpic.Count;i++){
						((PictureBox)selectedpic[i]).BorderStyle = BorderStyle.FixedSingle;
					}
				}
			}
			else{
				for (int i=0;i<selectedlable.Count;i++){
					CouponD=GetDataFromObject(selectedlable[i]);
					CouponD.BorderBottom =0;
				}
				for (int i=0;i<selectedpic.Count;i++){
					CouponD=GetDataFromObject(selectedpic[i]);
					CouponD.BorderBottom = 0;
				}
				DownLable.BorderStyle =BorderStyle.Fixed3D;
				// This always holds once DownLable is Fixed3D, so all selected controls drop their
				// visible border; only BorderBottom was changed in their data.
				if (TopLabel.BorderStyle != BorderStyle.FixedSingle || RightLabel.BorderStyle != BorderStyle.FixedSingle || LeftLabel.BorderStyle != BorderStyle.FixedSingle || DownLable.BorderStyle != BorderStyle.FixedSingle){
					
					for (int i=0;i<selectedlable.Count;i++){
						try{
							((Label)selectedlable[i]).BorderStyle = BorderStyle.None;
						}catch{
							((DataGridView)selectedlable[i]).BorderStyle = BorderStyle.None;
						}
					}
					for (int i=0;i<selectedpic.Count;i++){
						((PictureBox)selectedpic[i]).BorderStyle = BorderStyle.None;
					}
				}
			}
		}
	}
}
