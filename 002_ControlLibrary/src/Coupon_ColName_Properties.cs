/*
 * A dialog for editing one coupon cell row: position and size, the four border sides and their
 * width, font, text alignment, value format, a chosen attendance parameter and back colour. The
 * constructor keeps the caller's row and a working copy. Load fills the controls from the copy,
 * and the border, font and colour handlers change only the copy. OK copies the copy's fields and
 * the current control values into the caller's row through save. Closing any other way leaves the
 * caller's row untouched. The combo lists are filled in Load, so save reads selections that Load
 * prepared.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using DataAccess;
using System.Text;


namespace ControlLibrary
{
	/// <summary>
	/// This is the form for displaying column properties
	/// </summary>



    public class Coupon_ColName_Properties : System.Windows.Forms.Form
    {
        /// <summary>
        /// Working copy that Load reads and that the border, font and colour handlers edit; it is
        /// dropped unless OK runs save.
        /// </summary>
        private CouponDataRow CData;
        /// <summary>
        /// The caller's row, which is written only in save, so edits reach the caller only after
        /// OK.
        /// </summary>
        private CouponDataRow CData2;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox PNComboBox;
        private System.Windows.Forms.Button Font;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox ValueFComboBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox TextAComboBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.FontDialog fontDialog1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox X;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox H;
        private System.Windows.Forms.TextBox W;
        private System.Windows.Forms.TextBox Y;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button BorderRight;
        private System.Windows.Forms.Button BorderLeft;
        private System.Windows.Forms.Button BorderUp;
        private System.Windows.Forms.Button BorderDown;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown BorderWidth;
        private System.Windows.Forms.Label TopLabel;
        private System.Windows.Forms.Label DownLable;
        private System.Windows.Forms.Label LeftLabel;
        private System.Windows.Forms.Label RightLabel;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Panel Colorpanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.GroupBox groupBox4;


        public Coupon_ColName_Properties(CouponDataRow cd)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Editing a copy keeps the border toggles and the dialogs from touching the caller's
            // row before OK.
            CData = cd.Copy();
            CData2 = cd;

        }

        /// <summary>
        /// Copies the edited state into the caller's row. OK_Click checks that the four position and
        /// size boxes parse before calling this, so int.Parse does not throw part way through.
        /// </summary>
        private void save()
        {
            CData2.FontName = CData.FontName;
            CData2.FontSiza = CData.FontSiza;
            CData2.BorderBottom = CData.BorderBottom;
            CData2.BorderColor = CData.BorderColor;
            CData2.BorderLeft = CData.BorderLeft;
            CData2.BorderRight = CData.BorderRight;
            CData2.BorderTop = CData.BorderTop;
            CData2.FontName = CData.FontName;
            CData2.FontSiza = CData.FontSiza;
            // Position and size come from the text boxes, not the copy, because only the boxes
            // hold the edited values.
            CData2.X = int.Parse(X.Text);
            CData2.Y = int.Parse(Y.Text);
            CData2.W = int.Parse(W.Text);
            CData2.H = int.Parse(H.Text);
            // The decimal from the spinner is truncated to int by the cast.
            CData2.BorderWidth = (int)(BorderWidth.Value);
            // The stored value is the list position from fillTextAComboBox, for example 4 for
            // MiddleCenter, or -1 if nothing is selected.
            CData2.TextAlign = TextAComboBox.SelectedIndex;
            // This dialog always stores a value cell: ValueType is forced to Float (3, as
            // Col_properties_Click writes) and FieldName is cleared below.
            CData2.ValueType = (int)DataAccess.CouponData.ValueType.Float;
            // With no parameter selected, reading guidNode throws. The catch then leaves
            // GUID_Value at its earlier value.
            try
            {
                AttendanceParamData.AttendanceParamNode pn = (AttendanceParamData.AttendanceParamNode)PNComboBox.SelectedItem;
                CData2.GUID_Value = pn.guidNode;
            }
            catch (Exception ex)
            {
            }
            CData2.FieldName = "";
            // The value format combo is editable, so typed formats that are not in the list are
            // stored exactly as entered.
            CData2.ValueFormat = ValueFComboBox.Text;
            CData2.BackColor = CData.BackColor;

        }

        private void FillParamList()
        {
            // The combo holds the node objects themselves, so Load can match them by guidNode and
            // save can read guidNode back.
            foreach (AttendanceParamData.AttendanceParamNode pn in AttendanceParamData.GetAttendanceParamsList())
            {
                PNComboBox.Items.Add(pn);
            }
        }

        /// <summary>
        /// The order of these twelve entries sets the TextAlign numbers: 0 is TopLeft, 4 is
        /// MiddleCenter, 9 is TopJustify and 11 is BottomJustify.
        /// </summary>
        private void fillTextAComboBox()
        {
            TextAComboBox.Items.Add(BaseForm.GetString("TopLeft"));
            TextAComboBox.Items.Add(BaseForm.GetString("TopCenter"));
            TextAComboBox.Items.Add(BaseForm.GetString("TopRight"));
            TextAComboBox.Items.Add(BaseForm.GetString("MiddleLeft"));
            TextAComboBox.Items.Add(BaseForm.GetString("MiddleCenter"));
            TextAComboBox.Items.Add(BaseForm.GetString("MiddleRight"));
            TextAComboBox.Items.Add(BaseForm.GetString("BottomLeft"));
            TextAComboBox.Items.Add(BaseForm.GetString("BottomCenter"));
            TextAComboBox.Items.Add(BaseForm.GetString("BottomRight"));
            TextAComboBox.Items.Add(BaseForm.GetString("TopJustify"));
            TextAComboBox.Items.Add(BaseForm.GetString("MiddleJustify"));
            TextAComboBox.Items.Add(BaseForm.GetString("BottomJustify"));
        }
        private void Coupon_ColName_Properties_Load(object sender, System.EventArgs e)
        {
            fillTextAComboBox();
         
            ValueFComboBox.Text = CData.ValueFormat;
            // Preloads the font dialog so it opens on the row's current font.
            fontDialog1.Font = new System.Drawing.Font(CData.FontName, CData.FontSiza);
            FillParamList();
            // Appending "" turns the int into text for the box.
            X.Text = CData.X + "";
            Y.Text = CData.Y + "";
            W.Text = CData.W + "";
            H.Text = CData.H + "";
            BorderWidth.Value = CData.BorderWidth;
            // A border flag of 1 shows that side's label as FixedSingle, and any other value shows
            // it as Fixed3D.
            if (CData.BorderTop == 1)
            {
                TopLabel.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                TopLabel.BorderStyle = BorderStyle.Fixed3D;
            }
            if (CData.BorderLeft == 1)
            {
                LeftLabel.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                LeftLabel.BorderStyle = BorderStyle.Fixed3D;
            }
            if (CData.BorderRight == 1)
            {
                RightLabel.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                RightLabel.BorderStyle = BorderStyle.Fixed3D;
            }
            if (CData.BorderBottom == 1)
            {
                DownLable.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                DownLable.BorderStyle = BorderStyle.Fixed3D;
            }
            // SelectedIndex throws if TextAlign is below -1 or 12 or more, because the list has
            // exactly twelve entries.
            TextAComboBox.SelectedIndex = CData.TextAlign;
            // Selects the first parameter whose guidNode matches. If none matches, the combo stays
            // unselected and save keeps the old GUID_Value.
            for (int x = 0; x < PNComboBox.Items.Count; x++)
            {
                if (((AttendanceParamData.AttendanceParamNode)PNComboBox.Items[x]).guidNode == CData.GUID_Value)
                {
                    PNComboBox.SelectedIndex = x;
                    break;
                }
            }

            // The colour is stored as a packed ARGB int, and FromArgb rebuilds it for the panel.
            Colorpanel.BackColor = Color.FromArgb(CData.BackColor);

        }

        private void Right_border_Click(object sender, System.EventArgs e)
        {
            // Only 0 switches on. Any other value, such as a stored 2, switches off to 0, so the
            // flag settles into the 0/1 range after a click.
            if (CData.BorderRight == 0)
            {
                CData.BorderRight = 1;
                RightLabel.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                CData.BorderRight = 0;
                RightLabel.BorderStyle = BorderStyle.Fixed3D;
            }
             
        }

        private void Bottom_Border_Click(object sender, System.EventArgs e)
        {
            if (CData.BorderBottom == 0)
            {
                CData.BorderBottom = 1;
                DownLable.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                CData.BorderBottom = 0;
                DownLable.BorderStyle = BorderStyle.Fixed3D;
            }
        }

        private void Left_Border_Click(object sender, System.EventArgs e)
        {
            if (CData.BorderLeft == 0)
            {
                CData.BorderLeft = 1;
                LeftLabel.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                CData.BorderLeft = 0;
                LeftLabel.BorderStyle = BorderStyle.Fixed3D;
            }
        }

        private void Top_Border_Click(object sender, System.EventArgs e)
        {
            if (CData.BorderTop == 0)
            {
                CData.BorderTop = 1;
                TopLabel.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                CData.BorderTop = 0;
                TopLabel.BorderStyle = BorderStyle.Fixed3D;
            }
        }

        /// <summary>
        /// Lets through only the digits 0 to 9 and backspace (char 8). Setting Handled drops every
        /// other key, so a minus sign cannot be typed into the position and size boxes.
        /// </summary>
        private void textKeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar == '0') || (e.KeyChar == 8) || (e.KeyChar == '1') || (e.KeyChar == '2') || (e.KeyChar == '3') || (e.KeyChar == '4') || (e.KeyChar == '5') || (e.KeyChar == '6') || (e.KeyChar == '7') || (e.KeyChar == '8') || (e.KeyChar == '9'))
                e.Handled = false;
            else
                e.Handled = true;
        }

        private void OK_Click(object sender, System.EventArgs e)
        {
            int n;
            // Parses only to check the input and discards n. An empty or unparsable box makes OK
            // return with no message, and the dialog stays open.
            if (!int.TryParse(X.Text, out n) || !int.TryParse(Y.Text, out n) || !int.TryParse(W.Text, out n) || !int.TryParse(H.Text, out n))
                return;
            // save must run before Close, because it reads the text boxes and combos of this form.
            save();
            this.Close();
        }

        private void Close_Click(object sender, System.EventArgs e)
        {
            // Closes without calling save, so the caller's row keeps its values.
            this.Close();
        }

        private void FontB_Click(object sender, System.EventArgs e)
        {
            // The dialog result is not checked, so the copy takes whatever Font the dialog holds
            // after it closes, even after Cancel.
            fontDialog1.ShowDialog();
            CData.FontName = fontDialog1.Font.Name;
            CData.FontSiza = fontDialog1.Font.Size;
        }

        private void label12_Click(object sender, System.EventArgs e)
        {

        }

        private void Colorpanel_DoubleClick(object sender, System.EventArgs e)
        {
            // Only an OK result changes the panel and the copy, so cancelling keeps the previous
            // colour.
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                Colorpanel.BackColor = this.colorDialog1.Color;
                CData.BackColor = Colorpanel.BackColor.ToArgb();
            }
        }



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            CodeResources resources = CouponDialogLayouts.Coupon_ColName_Properties();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.PNComboBox = new System.Windows.Forms.ComboBox();
            this.Font = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.ValueFComboBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.TextAComboBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.X = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.H = new System.Windows.Forms.TextBox();
            this.W = new System.Windows.Forms.TextBox();
            this.Y = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.BorderRight = new System.Windows.Forms.Button();
            this.BorderLeft = new System.Windows.Forms.Button();
            this.BorderUp = new System.Windows.Forms.Button();
            this.BorderDown = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.BorderWidth = new System.Windows.Forms.NumericUpDown();
            this.TopLabel = new System.Windows.Forms.Label();
            this.DownLable = new System.Windows.Forms.Label();
            this.LeftLabel = new System.Windows.Forms.Label();
            this.RightLabel = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.Colorpanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BorderWidth)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.PNComboBox);
            this.groupBox3.Controls.Add(this.Font);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.ValueFComboBox);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.TextAComboBox);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // PNComboBox
            // 
            resources.ApplyResources(this.PNComboBox, "PNComboBox");
            this.PNComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PNComboBox.FormattingEnabled = true;
            this.PNComboBox.Name = "PNComboBox";
            // 
            // Font
            // 
            resources.ApplyResources(this.Font, "Font");
            this.Font.Name = "Font";
            this.Font.UseVisualStyleBackColor = true;
            this.Font.Click += new System.EventHandler(this.FontB_Click);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            this.label12.Click += new System.EventHandler(this.label12_Click);
            // 
            // ValueFComboBox
            // 
            resources.ApplyResources(this.ValueFComboBox, "ValueFComboBox");
            this.ValueFComboBox.FormattingEnabled = true;
            this.ValueFComboBox.Items.AddRange(new object[] {
            resources.GetString("ValueFComboBox.Items"),
            resources.GetString("ValueFComboBox.Items1"),
            resources.GetString("ValueFComboBox.Items2"),
            resources.GetString("ValueFComboBox.Items3"),
            resources.GetString("ValueFComboBox.Items4"),
            resources.GetString("ValueFComboBox.Items5")});
            this.ValueFComboBox.Name = "ValueFComboBox";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ImageKey = "";
            this.label5.Name = "label5";
            // 
            // TextAComboBox
            // 
            resources.ApplyResources(this.TextAComboBox, "TextAComboBox");
            this.TextAComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TextAComboBox.FormattingEnabled = true;
            this.TextAComboBox.Name = "TextAComboBox";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ImageKey = "EnterShortcutValue";
            this.label4.Name = "label4";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.X);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.H);
            this.groupBox1.Controls.Add(this.W);
            this.groupBox1.Controls.Add(this.Y);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // X
            // 
            resources.ApplyResources(this.X, "X");
            this.X.BackColor = System.Drawing.SystemColors.HighlightText;
            this.X.Name = "X";
            this.X.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textKeyPress);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ImageKey = "EnterShortcutValue";
            this.label11.Name = "label11";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ImageKey = "EnterShortcutValue";
            this.label8.Name = "label8";
            // 
            // H
            // 
            resources.ApplyResources(this.H, "H");
            this.H.BackColor = System.Drawing.SystemColors.HighlightText;
            this.H.Name = "H";
            this.H.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textKeyPress);
            // 
            // W
            // 
            resources.ApplyResources(this.W, "W");
            this.W.BackColor = System.Drawing.SystemColors.HighlightText;
            this.W.Name = "W";
            this.W.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textKeyPress);
            // 
            // Y
            // 
            resources.ApplyResources(this.Y, "Y");
            this.Y.BackColor = System.Drawing.SystemColors.HighlightText;
            this.Y.Name = "Y";
            this.Y.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textKeyPress);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ImageKey = "EnterShortcutValue";
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ImageKey = "EnterShortcutValue";
            this.label9.Name = "label9";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.ImageKey = "EnterShortcutValue";
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.OK_Click);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.ImageKey = "EnterShortcutValue";
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.Close_Click);
            // 
            // BorderRight
            // 
            resources.ApplyResources(this.BorderRight, "BorderRight");
            this.BorderRight.ImageKey = "EnterShortcutValue";
            this.BorderRight.Name = "BorderRight";
            this.BorderRight.UseVisualStyleBackColor = true;
            this.BorderRight.Click += new System.EventHandler(this.Right_border_Click);
            // 
            // BorderLeft
            // 
            resources.ApplyResources(this.BorderLeft, "BorderLeft");
            this.BorderLeft.ImageKey = "EnterShortcutValue";
            this.BorderLeft.Name = "BorderLeft";
            this.BorderLeft.UseVisualStyleBackColor = true;
            this.BorderLeft.Click += new System.EventHandler(this.Left_Border_Click);
            // 
            // BorderUp
            // 
            resources.ApplyResources(this.BorderUp, "BorderUp");
            this.BorderUp.ImageKey = "EnterShortcutValue";
            this.BorderUp.Name = "BorderUp";
            this.BorderUp.UseVisualStyleBackColor = true;
            this.BorderUp.Click += new System.EventHandler(this.Top_Border_Click);
            // 
            // BorderDown
            // 
            resources.ApplyResources(this.BorderDown, "BorderDown");
            this.BorderDown.ImageKey = "EnterShortcutValue";
            this.BorderDown.Name = "BorderDown";
            this.BorderDown.UseVisualStyleBackColor = true;
            this.BorderDown.Click += new System.EventHandler(this.Bottom_Border_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ImageKey = "EnterShortcutValue";
            this.label3.Name = "label3";
            // 
            // BorderWidth
            // 
            resources.ApplyResources(this.BorderWidth, "BorderWidth");
            this.BorderWidth.Name = "BorderWidth";
            this.BorderWidth.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            // 
            // TopLabel
            // 
            resources.ApplyResources(this.TopLabel, "TopLabel");
            this.TopLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TopLabel.ImageKey = "EnterShortcutValue";
            this.TopLabel.Name = "TopLabel";
            // 
            // DownLable
            // 
            resources.ApplyResources(this.DownLable, "DownLable");
            this.DownLable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DownLable.ImageKey = "EnterShortcutValue";
            this.DownLable.Name = "DownLable";
            // 
            // LeftLabel
            // 
            resources.ApplyResources(this.LeftLabel, "LeftLabel");
            this.LeftLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LeftLabel.ImageKey = "EnterShortcutValue";
            this.LeftLabel.Name = "LeftLabel";
            // 
            // RightLabel
            // 
            resources.ApplyResources(this.RightLabel, "RightLabel");
            this.RightLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.RightLabel.ImageKey = "EnterShortcutValue";
            this.RightLabel.Name = "RightLabel";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.RightLabel);
            this.groupBox2.Controls.Add(this.LeftLabel);
            this.groupBox2.Controls.Add(this.DownLable);
            this.groupBox2.Controls.Add(this.TopLabel);
            this.groupBox2.Controls.Add(this.BorderWidth);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.BorderDown);
            this.groupBox2.Controls.Add(this.BorderUp);
            this.groupBox2.Controls.Add(this.BorderLeft);
            this.groupBox2.Controls.Add(this.BorderRight);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.Colorpanel);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // Colorpanel
            // 
            resources.ApplyResources(this.Colorpanel, "Colorpanel");
            this.Colorpanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Colorpanel.Name = "Colorpanel";
            this.Colorpanel.DoubleClick += new System.EventHandler(this.Colorpanel_DoubleClick);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ImageKey = "EnterShortcutValue";
            this.label1.Name = "label1";
            // 
            // Coupon_ColName_Properties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Coupon_ColName_Properties";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.Coupon_ColName_Properties_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BorderWidth)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }

}
