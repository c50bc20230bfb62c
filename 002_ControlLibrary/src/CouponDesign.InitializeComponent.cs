/*
 * Creates the coupon designer's controls while layout is suspended, then sets each one's position,
 * size and caption through Place. Each control is nested in a docked panel or tab page, and the
 * event handlers are wired before EndInit and ResumeLayout.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        /// <summary>
        /// Gives a control its place, size and caption; a null text leaves Text as it is.
        /// </summary>
        private static void Place(Control c, string text, int x, int y, int width, int height)
        {
            // Location is relative to whichever container the caller later adds the control to.
            c.Location = new Point(x, y);
            c.Size = new Size(width, height);
            if (text != null)
                c.Text = text;
        }

        /// <summary>
        /// Builds the designer window: the toolbar and design size on top, the field lists and text
        /// properties on the left, the position, border, barcode and column pages on the right, and
        /// the design area with its two rulers in the middle.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.Header = new Panel();
            this.panel8 = new Panel();
            this.panel9 = new Panel();
            this.panel1 = new Panel();
            this.AlignLeft = new Button();
            this.AlignCenter = new Button();
            this.AlignRight = new Button();
            this.AlignTops = new Button();
            this.AlignMiddles = new Button();
            this.AlignBottoms = new Button();
            this.MakeSameWidth = new Button();
            this.MakeSameHeight = new Button();
            this.MakeSameSize = new Button();
            this.Increasehorizanalspacing = new Button();
            this.decreasehorizontalspacing = new Button();
            this.removehorizspacing = new Button();
            this.Increaseverticalspacing = new Button();
            this.decreasevirticalspacing = new Button();
            this.removevirticalspacing = new Button();
            this.button4 = new Button();
            this.label19 = new Label();
            this.DesWidthBox = new TextBox();
            this.label18 = new Label();
            this.DesHeightBox = new TextBox();
            this.save = new Button();
            this.savea = new Button();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.label2 = new Label();
            this.listView3 = new ListView();
            this.label4 = new Label();
            this.listView2 = new ListView();
            this.label3 = new Label();
            this.listBox3 = new ListBox();
            this.tabPage2 = new TabPage();
            this.label17 = new Label();
            this.textBox1 = new TextBox();
            this.groupBox3 = new GroupBox();
            this.label14 = new Label();
            this.Font = new Button();
            this.label15 = new Label();
            this.ValueFComboBox = new ComboBox();
            this.label16 = new Label();
            this.TextAComboBox = new ComboBox();
            this.groupBox4 = new GroupBox();
            this.label1 = new Label();
            this.Colorpanel = new Panel();
            this.PropTabControl = new TabControl();
            this.tabPage5 = new TabPage();
            this.groupBox1 = new GroupBox();
            this.label11 = new Label();
            this.X = new TextBox();
            this.label8 = new Label();
            this.Y1 = new TextBox();
            this.label9 = new Label();
            this.W = new TextBox();
            this.label10 = new Label();
            this.H = new TextBox();
            this.tabPage7 = new TabPage();
            this.groupBox2 = new GroupBox();
            this.TopLabel = new Label();
            this.DownLable = new Label();
            this.LeftLabel = new Label();
            this.RightLabel = new Label();
            this.BorderUp = new Button();
            this.BorderDown = new Button();
            this.BorderLeft = new Button();
            this.BorderRight = new Button();
            this.label5 = new Label();
            this.BorderWidth = new NumericUpDown();
            this.tabPage10 = new TabPage();
            this.label20 = new Label();
            this.label27 = new Label();
            this.cbEncodeType = new ComboBox();
            this.label26 = new Label();
            this.cbBarcodeAlign = new ComboBox();
            this.lblLabelLocation = new Label();
            this.cbLabelLocation = new ComboBox();
            this.chkGenerateLabel = new CheckBox();
            this.label23 = new Label();
            this.cbRotateFlip = new ComboBox();
            this.label22 = new Label();
            this.label25 = new Label();
            this.btnForeColor = new Button();
            this.label24 = new Label();
            this.btnBackColor = new Button();
            this.label21 = new Label();
            this.EantabPage = new TabPage();
            this.label28 = new Label();
            this.listBox1 = new ListBox();
            this.listBox2 = new ListBox();
            this.tabPage9 = new TabPage();
            this.ColDetailListView = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.AddNewColButton = new Button();
            this.PropColButton = new Button();
            this.DeleteColButton = new Button();
            this.UpColButton = new Button();
            this.DownColButton = new Button();
            this.Fill = new Panel();
            this.panel5 = new Panel();
            this.panel6 = new Panel();
            this.panel2 = new Panel();
            this.panel3 = new Panel();
            this.DesAreaPanel = new Panel();
            this.toolTip1 = new ToolTip(this.components);
            this.errorProvider1 = new ErrorProvider(this.components);
            this.openFileDialog1 = new OpenFileDialog();
            this.fontDialog1 = new FontDialog();
            this.colorDialog1 = new ColorDialog();
            ((ISupportInitialize)this.BorderWidth).BeginInit();
            ((ISupportInitialize)this.errorProvider1).BeginInit();
            this.SuspendLayout();

            // Header: alignment toolbar (panel8) and design size with the save buttons (panel1).
            this.Header.Dock = DockStyle.Top;
            this.Header.Height = 62;
            this.Header.Controls.Add(this.panel8);
            this.Header.Controls.Add(this.panel1);
            this.panel8.Dock = DockStyle.Fill;
            Button[] row1 = { this.AlignLeft, this.AlignCenter, this.AlignRight, this.AlignTops, this.AlignMiddles, this.AlignBottoms, this.MakeSameWidth, this.MakeSameHeight, this.MakeSameSize };
            string[] row1Text = { "Left", "Center", "Right", "Top", "Middle", "Bottom", "Same W", "Same H", "Same size" };
            string[] row1Tip = { "Align lefts", "Align centers", "Align rights", "Align tops", "Align middles", "Align bottoms", "Make same width", "Make same height", "Make same size" };
            Button[] row2 = { this.Increasehorizanalspacing, this.decreasehorizontalspacing, this.removehorizspacing, this.Increaseverticalspacing, this.decreasevirticalspacing, this.removevirticalspacing, this.button4 };
            string[] row2Text = { "H +", "H -", "H 0", "V +", "V -", "V 0", "button4" };
            string[] row2Tip = { "Increase horizontal spacing", "Decrease horizontal spacing", "Remove horizontal spacing", "Increase vertical spacing", "Decrease vertical spacing", "Remove vertical spacing", null };
            for (int i = 0; i < row1.Length; i++)
            {
                // A separator (panel9) stands between the align and the same-size buttons.
                Place(row1[i], row1Text[i], 4 + i * 72 + (i >= 6 ? 10 : 0), 4, 68, 24);
                this.toolTip1.SetToolTip(row1[i], row1Tip[i]);
                this.panel8.Controls.Add(row1[i]);
            }
            for (int i = 0; i < row2.Length; i++)
            {
                Place(row2[i], row2Text[i], 4 + i * 72, 32, 68, 24);
                if (row2Tip[i] != null)
                    this.toolTip1.SetToolTip(row2[i], row2Tip[i]);
                this.panel8.Controls.Add(row2[i]);
            }
            Place(this.panel9, null, 4 + 6 * 72, 4, 2, 24);
            this.panel9.BorderStyle = BorderStyle.Fixed3D;
            this.panel8.Controls.Add(this.panel9);
            this.panel1.Dock = DockStyle.Right;
            this.panel1.Width = 304;
            Place(this.label19, "Width (mm)", 4, 8, 72, 18);
            Place(this.DesWidthBox, null, 78, 5, 60, 20);
            Place(this.label18, "Height (mm)", 4, 34, 72, 18);
            Place(this.DesHeightBox, null, 78, 31, 60, 20);
            // The reopen constructor swaps these two sizes and moves savea 21 pixels right.
            Place(this.save, "Save", 150, 5, 60, 24);
            Place(this.savea, "Save As", 214, 5, 81, 24);
            this.panel1.Controls.AddRange(new Control[] { this.label19, this.DesWidthBox, this.label18, this.DesHeightBox, this.save, this.savea });

            // Left: fields, tables and elements to drag onto the design area; text properties.
            this.tabControl1.Dock = DockStyle.Left;
            this.tabControl1.Width = 236;
            this.tabControl1.TabPages.Add(this.tabPage1);
            this.tabControl1.TabPages.Add(this.tabPage2);
            this.tabPage1.Text = "Fields";
            Place(this.label2, "Fields", 6, 6, 210, 16);
            Place(this.listView3, null, 6, 24, 214, 220);
            this.listView3.View = View.List;
            Place(this.label4, "Tables", 6, 250, 210, 16);
            Place(this.listView2, null, 6, 268, 214, 110);
            this.listView2.View = View.List;
            Place(this.label3, "Elements", 6, 384, 210, 16);
            Place(this.listBox3, null, 6, 402, 214, 150);
            this.listBox3.SelectionMode = SelectionMode.MultiExtended;
            this.tabPage1.Controls.AddRange(new Control[] { this.label2, this.listView3, this.label4, this.listView2, this.label3, this.listBox3 });
            this.tabPage2.Text = "Text";
            Place(this.label17, "Text / value", 6, 9, 80, 16);
            Place(this.textBox1, null, 90, 6, 130, 20);
            Place(this.groupBox3, "Text", 6, 34, 214, 110);
            Place(this.label14, "Font", 8, 22, 84, 16);
            Place(this.Font, "Font...", 96, 18, 108, 24);
            Place(this.label15, "Value format", 8, 50, 84, 16);
            Place(this.ValueFComboBox, null, 96, 47, 108, 21);
            this.ValueFComboBox.Items.AddRange(new object[] { "dd-MM-yy", "MM-dd-yy", "dd/MM/yyyy", "MM/dd/yyyy", "HH:mm", "0.00" });
            Place(this.label16, "Alignment", 8, 78, 84, 16);
            Place(this.TextAComboBox, null, 96, 75, 108, 21);
            this.TextAComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.groupBox3.Controls.AddRange(new Control[] { this.label14, this.Font, this.label15, this.ValueFComboBox, this.label16, this.TextAComboBox });
            Place(this.groupBox4, "Color", 6, 150, 214, 52);
            Place(this.label1, "Back color (double-click)", 8, 22, 140, 16);
            Place(this.Colorpanel, null, 156, 18, 40, 22);
            this.Colorpanel.BorderStyle = BorderStyle.FixedSingle;
            this.groupBox4.Controls.AddRange(new Control[] { this.label1, this.Colorpanel });
            this.tabPage2.Controls.AddRange(new Control[] { this.label17, this.textBox1, this.groupBox3, this.groupBox4 });

            // Right: position, borders, barcode, EAN and the columns of a table.
            this.PropTabControl.Dock = DockStyle.Right;
            this.PropTabControl.Width = 256;
            this.PropTabControl.TabPages.AddRange(new TabPage[] { this.tabPage5, this.tabPage7, this.tabPage10, this.EantabPage, this.tabPage9 });
            this.tabPage5.Text = "Position";
            Place(this.groupBox1, "Position and size (pixels)", 6, 6, 232, 128);
            Place(this.label11, "X", 8, 22, 64, 16);
            Place(this.X, null, 76, 19, 80, 20);
            Place(this.label8, "Y", 8, 48, 64, 16);
            Place(this.Y1, null, 76, 45, 80, 20);
            Place(this.label9, "Width", 8, 74, 64, 16);
            Place(this.W, null, 76, 71, 80, 20);
            Place(this.label10, "Height", 8, 100, 64, 16);
            Place(this.H, null, 76, 97, 80, 20);
            this.groupBox1.Controls.AddRange(new Control[] { this.label11, this.X, this.label8, this.Y1, this.label9, this.W, this.label10, this.H });
            this.tabPage5.Controls.Add(this.groupBox1);
            this.tabPage7.Text = "Borders";
            Place(this.groupBox2, "Borders", 6, 6, 232, 176);
            // Four thin labels draw the frame; a drawn side shows FixedSingle, a missing one Fixed3D.
            Place(this.TopLabel, null, 62, 42, 104, 5);
            Place(this.DownLable, null, 62, 110, 104, 5);
            Place(this.LeftLabel, null, 62, 42, 5, 73);
            Place(this.RightLabel, null, 161, 42, 5, 73);
            foreach (Label side in new Label[] { this.TopLabel, this.DownLable, this.LeftLabel, this.RightLabel })
                side.BorderStyle = BorderStyle.FixedSingle;
            Place(this.BorderUp, "Top", 89, 14, 50, 24);
            Place(this.BorderDown, "Bottom", 89, 119, 50, 24);
            Place(this.BorderLeft, "Left", 6, 66, 50, 24);
            Place(this.BorderRight, "Right", 172, 66, 54, 24);
            Place(this.label5, "Border width", 8, 150, 90, 16);
            Place(this.BorderWidth, null, 100, 147, 60, 20);
            this.groupBox2.Controls.AddRange(new Control[] { this.TopLabel, this.DownLable, this.LeftLabel, this.RightLabel, this.BorderUp, this.BorderDown, this.BorderLeft, this.BorderRight, this.label5, this.BorderWidth });
            this.tabPage7.Controls.Add(this.groupBox2);
            this.tabPage10.Text = "Barcode";
            Place(this.label20, "Barcode", 6, 8, 230, 16);
            Place(this.label27, "Encode type", 6, 35, 90, 16);
            Place(this.cbEncodeType, null, 100, 32, 136, 21);
            this.cbEncodeType.DropDownStyle = ComboBoxStyle.DropDownList;
            // In the order of their names; BarcodeProp_SetDefault selects entry 17 (MSI).
            this.cbEncodeType.Items.AddRange(new object[] { "Bookland/ISBN", "Codabar", "Code 11", "Code 128", "Code 128-A", "Code 128-B", "Code 128-C", "Code 39", "Code 39 Extended", "Code 93", "EAN-13", "EAN-8", "FIM", "Interleaved 2 of 5", "ITF-14", "JAN-13", "LOGMARS", "MSI", "Pharmacode", "PostNet", "Standard 2 of 5", "Telepen", "UPC 2 Digit Ext.", "UPC 5 Digit Ext.", "UPC-A", "UPC-E" });
            Place(this.label26, "Alignment", 6, 63, 90, 16);
            Place(this.cbBarcodeAlign, null, 100, 60, 136, 21);
            this.cbBarcodeAlign.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbBarcodeAlign.Items.AddRange(new object[] { "Center", "Left", "Right" });
            Place(this.lblLabelLocation, "Label location", 6, 91, 90, 16);
            Place(this.cbLabelLocation, null, 100, 88, 136, 21);
            this.cbLabelLocation.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbLabelLocation.Items.Add("Bottom Center");
            Place(this.chkGenerateLabel, "Generate label", 100, 114, 136, 20);
            Place(this.label23, "Rotate / flip", 6, 143, 90, 16);
            Place(this.cbRotateFlip, null, 100, 140, 136, 21);
            this.cbRotateFlip.DropDownStyle = ComboBoxStyle.DropDownList;
            Place(this.label22, "Colors", 6, 172, 230, 16);
            Place(this.label25, "Fore color", 6, 195, 90, 16);
            Place(this.btnForeColor, null, 100, 192, 40, 22);
            Place(this.label24, "Back color", 6, 223, 90, 16);
            Place(this.btnBackColor, null, 100, 220, 40, 22);
            Place(this.label21, "The barcode value is the text on the Text page.", 6, 252, 230, 32);
            this.tabPage10.Controls.AddRange(new Control[] { this.label20, this.label27, this.cbEncodeType, this.label26, this.cbBarcodeAlign, this.lblLabelLocation, this.cbLabelLocation, this.chkGenerateLabel, this.label23, this.cbRotateFlip, this.label22, this.label25, this.btnForeColor, this.label24, this.btnBackColor, this.label21 });
            this.EantabPage.Text = "EAN";
            Place(this.label28, "EAN", 6, 8, 230, 16);
            Place(this.listBox1, null, 6, 28, 113, 200);
            Place(this.listBox2, null, 123, 28, 113, 200);
            this.EantabPage.Controls.AddRange(new Control[] { this.label28, this.listBox1, this.listBox2 });
            this.tabPage9.Text = "Columns";
            Place(this.ColDetailListView, null, 6, 6, 232, 250);
            this.ColDetailListView.View = View.Details;
            this.ColDetailListView.FullRowSelect = true;
            this.ColDetailListView.HideSelection = false;
            this.ColDetailListView.MultiSelect = false;
            this.columnHeader1.Text = "Column";
            this.columnHeader1.Width = 200;
            this.ColDetailListView.Columns.Add(this.columnHeader1);
            Place(this.AddNewColButton, "Add", 6, 262, 74, 24);
            Place(this.PropColButton, "Properties", 85, 262, 74, 24);
            Place(this.DeleteColButton, "Delete", 164, 262, 74, 24);
            Place(this.UpColButton, "Up", 6, 290, 74, 24);
            Place(this.DownColButton, "Down", 85, 290, 74, 24);
            this.tabPage9.Controls.AddRange(new Control[] { this.ColDetailListView, this.AddNewColButton, this.PropColButton, this.DeleteColButton, this.UpColButton, this.DownColButton });

            // Middle: the rulers (panel5 across, panel6 down) and the design area, which sits in
            // panel3 inside panel2. The drop handlers add up these offsets, so the chain
            // DesAreaPanel - panel3 - panel2 - Fill stays as it is; panel2 and panel3 grow with it.
            this.Fill.Dock = DockStyle.Fill;
            this.Fill.AutoScroll = true;
            Place(this.panel5, null, 0, 0, 335, 20);
            Place(this.panel6, null, 0, 0, 20, 225);
            this.panel2.Location = new Point(20, 20);
            this.panel2.AutoSize = true;
            this.panel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panel2.Controls.Add(this.panel3);
            this.panel3.Location = new Point(0, 0);
            this.panel3.AutoSize = true;
            this.panel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panel3.Padding = new Padding(0, 0, 5, 5);
            this.panel3.Controls.Add(this.DesAreaPanel);
            Place(this.DesAreaPanel, null, 5, 5, 300, 200);
            this.DesAreaPanel.BackColor = Color.White;
            this.DesAreaPanel.AllowDrop = true;
            this.Fill.Controls.AddRange(new Control[] { this.panel2, this.panel5, this.panel6 });

            // The form. Fill is added first so that it takes what the docked sides leave.
            this.Controls.Add(this.Fill);
            this.Controls.Add(this.PropTabControl);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.Header);
            // The design area is measured in pixels, so the form is not rescaled for its font.
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(1000, 650);
            this.Name = "CouponDesign";
            this.Text = "Coupon Design";

            // Handlers.
            this.AlignLeft.Click += new EventHandler(this.AlignLeft_Click);
            this.AlignLeft.MouseUp += new MouseEventHandler(this.AlignLeft_MouseUp);
            this.AlignCenter.Click += new EventHandler(this.AlignCenter_Click);
            this.AlignRight.Click += new EventHandler(this.AlignRight_Click);
            this.AlignTops.Click += new EventHandler(this.AlignTops_Click);
            this.AlignMiddles.Click += new EventHandler(this.AlignMiddles_Click);
            this.AlignBottoms.Click += new EventHandler(this.AlignBottoms_Click);
            this.MakeSameWidth.Click += new EventHandler(this.MakeSameWidth_Click);
            this.MakeSameHeight.Click += new EventHandler(this.MakeSameHight_Click);
            this.MakeSameSize.Click += new EventHandler(this.MakeSameSize_Click);
            this.Increasehorizanalspacing.Click += new EventHandler(this.Increasehorizanalspacing_Click);
            this.decreasehorizontalspacing.Click += new EventHandler(this.decreasehorizanalspacing_Click);
            this.removehorizspacing.Click += new EventHandler(this.removehorizspacing_Click);
            this.Increaseverticalspacing.Click += new EventHandler(this.Increaseverticalspacing_Click);
            this.decreasevirticalspacing.Click += new EventHandler(this.decreasevirticalspacing_Click);
            this.removevirticalspacing.Click += new EventHandler(this.removevirticalspacing_Click);
            this.button4.Click += new EventHandler(this.button4_Click);
            this.panel9.Paint += new PaintEventHandler(this.panel9_Paint);
            this.DesWidthBox.KeyDown += new KeyEventHandler(this.DesWidthBox_KeyDown);
            this.DesWidthBox.Leave += new EventHandler(this.DesWidthBox_Leave);
            this.DesHeightBox.KeyDown += new KeyEventHandler(this.DesHeightBox_KeyDown);
            this.DesHeightBox.Leave += new EventHandler(this.DesHeightBox_Leave);
            this.label18.Click += new EventHandler(this.label18_Click);
            this.label18.MouseClick += new MouseEventHandler(this.label18_MouseClick);
            this.save.Click += new EventHandler(this.SaveAsDesign);
            this.savea.Click += new EventHandler(this.savea_Click);
            this.listView3.MouseDown += new MouseEventHandler(this.listView3_MouseDown);
            this.listView3.MouseUp += new MouseEventHandler(this.listView3_MouseUp);
            this.listView3.MouseClick += new MouseEventHandler(this.listView3_MouseClick);
            this.listView2.MouseDown += new MouseEventHandler(this.listView2_MouseDown);
            this.listView2.MouseUp += new MouseEventHandler(this.listView2_MouseUp);
            this.listView2.MouseClick += new MouseEventHandler(this.listView2_MouseClick);
            this.listBox3.MouseDown += new MouseEventHandler(this.listBox3_MouseDown);
            this.listBox3.MouseUp += new MouseEventHandler(this.listBox3_MouseUp);
            this.listBox3.MouseClick += new MouseEventHandler(this.listBox3_MouseClick);
            this.listBox3.SelectedIndexChanged += new EventHandler(this.listBox3_SelectedIndexChanged);
            this.tabPage2.Click += new EventHandler(this.tabPage2_Click);
            // textBox1.Leave is wired by the constructors.
            this.textBox1.KeyDown += new KeyEventHandler(this.textBox1_KeyDown);
            this.Font.Click += new EventHandler(this.Font_Click);
            this.ValueFComboBox.SelectedIndexChanged += new EventHandler(this.ValueFComboBox_SelectedIndexChanged);
            this.ValueFComboBox.TextChanged += new EventHandler(this.ValueFComboBox_TextChanged);
            this.TextAComboBox.SelectedIndexChanged += new EventHandler(this.TextAComboBox_SelectedIndexChanged);
            this.Colorpanel.MouseDoubleClick += new MouseEventHandler(this.Colorpanel_MouseDoubleClick);
            this.X.KeyDown += new KeyEventHandler(this.X_KeyDown);
            this.X.Leave += new EventHandler(this.X_Leave);
            this.Y1.KeyDown += new KeyEventHandler(this.Y_KeyDown);
            this.Y1.Leave += new EventHandler(this.Y1_Leave);
            this.W.KeyDown += new KeyEventHandler(this.W_KeyDown);
            this.W.Leave += new EventHandler(this.W_Leave);
            this.H.KeyDown += new KeyEventHandler(this.H_KeyDown);
            this.H.Leave += new EventHandler(this.H_Leave);
            this.BorderUp.Click += new EventHandler(this.BorderUp_Click);
            this.BorderDown.Click += new EventHandler(this.BorderDown_Click);
            this.BorderLeft.Click += new EventHandler(this.BorderLeft_Click);
            this.BorderRight.Click += new EventHandler(this.BorderRight_Click);
            this.BorderWidth.ValueChanged += new EventHandler(this.BorderWidth_ValueChanged);
            this.cbEncodeType.SelectedIndexChanged += new EventHandler(this.cbEncodeType_SelectedIndexChanged);
            this.cbBarcodeAlign.SelectedIndexChanged += new EventHandler(this.cbBarcodeAlign_SelectedIndexChanged);
            this.cbLabelLocation.SelectedIndexChanged += new EventHandler(this.cbLabelLocation_SelectedIndexChanged);
            this.cbRotateFlip.SelectedIndexChanged += new EventHandler(this.cbRotateFlip_SelectedIndexChanged);
            this.chkGenerateLabel.CheckedChanged += new EventHandler(this.chkGenerateLabel_CheckedChanged);
            this.ColDetailListView.DoubleClick += new EventHandler(this.ColDetailListView_DoubleClick);
            this.AddNewColButton.Click += new EventHandler(this.AddNewColButton_Click);
            this.PropColButton.Click += new EventHandler(this.PropColButton_Click);
            this.DeleteColButton.Click += new EventHandler(this.DeleteColButton_Click);
            this.UpColButton.Click += new EventHandler(this.UpColButton_Click);
            this.DownColButton.Click += new EventHandler(this.DownColButton_Click);
            this.panel5.Paint += new PaintEventHandler(this.panel5_Paint);
            this.panel6.Paint += new PaintEventHandler(this.panel6_Paint);
            this.panel3.Paint += new PaintEventHandler(this.panel3_Paint);
            this.DesAreaPanel.DragDrop += new DragEventHandler(this.panel4_DragDrop);
            this.DesAreaPanel.DragEnter += new DragEventHandler(this.allDragEnter);
            this.DesAreaPanel.DragOver += new DragEventHandler(this.panel4_DragOver);
            this.DesAreaPanel.MouseDown += new MouseEventHandler(this.panel4_MouseDown);
            this.DesAreaPanel.MouseMove += new MouseEventHandler(this.panel4_MouseMove);
            this.DesAreaPanel.MouseUp += new MouseEventHandler(this.panel4_MouseUp);
            this.DesAreaPanel.MouseClick += new MouseEventHandler(this.panel4_MouseClick);
            this.Load += new EventHandler(this.CouponDesign_Load);
            this.FormClosing += new FormClosingEventHandler(this.CouponDesign_FormClosing);
            this.KeyDown += new KeyEventHandler(this.CouponDesign_KeyDown);
            this.KeyUp += new KeyEventHandler(this.CouponDesign_KeyUp);
            this.KeyPress += new KeyPressEventHandler(this.CouponDesign_KeyPress);
            this.PreviewKeyDown += new PreviewKeyDownEventHandler(this.CouponDesign_PreviewKeyDown);

            ((ISupportInitialize)this.BorderWidth).EndInit();
            ((ISupportInitialize)this.errorProvider1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
