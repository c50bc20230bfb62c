/*
 * Edits the layout and display settings of one coupon row whose value is taken from an attendance
 * parameter. The constructor keeps the caller's row and the object returned by cd.Copy(). Load
 * fills the combo boxes and shows the copy's values, and the border, font and color handlers
 * change only the copy. OK_Click checks that the four position and size boxes parse as integers,
 * then save writes control values and staged copy fields into the caller's row before the form
 * closes. The second button closes without writing anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DataAccess;

namespace ControlLibrary
{
    public class Coupon_ColValue_Properties : Form
    {
     

        /// <summary>
        /// Working row: the font, border and color handlers write here, and Load reads its values
        /// into the controls.
        /// </summary>
        private CouponDataRow CData;
        /// <summary>
        /// Caller's row: it is written only in save, so closing any other way leaves it unchanged.
        /// </summary>
        private CouponDataRow CData2;
       
        
        private IContainer components;

        private GroupBox groupBox3;
        private ComboBox PVComboBox;
        private Button Font;
        private Label label12;
        private ComboBox ValueFComboBox;
        private Label label5;
        private ComboBox TextAComboBox;
        private Label label4;
              
        private FontDialog fontDialog1;
        private GroupBox groupBox1;
        private TextBox X;
        private Label label11;
        private Label label8;
        private TextBox H;
        private TextBox W;
        private TextBox Y;
        private Label label9;
        private Label label10;
        private Button button1;
        private Button button2;
        private Label label6;
        private GroupBox groupBox2;
        private Label RightLabel;
        private Label LeftLabel;
        private Label DownLable;
        private Label TopLabel;
        private NumericUpDown BorderWidth;
        private Label label3;
        private Button BorderDown;
        private Button BorderUp;
        private Button BorderLeft;
        private Button BorderRight;
        private GroupBox groupBox4;
        private Panel Colorpanel;
        private Label label1;
        private ColorDialog colorDialog1;


        /// <summary>
        /// InitializeComponent must run first so the controls exist before Load reads CData into
        /// them.
        /// </summary>
        public Coupon_ColValue_Properties(CouponDataRow cd)
        {
            InitializeComponent();
            this.CData = cd.Copy();
            this.CData2 = cd;
          
        }


        //save when user clicks ok button
        void save()
        {

            // Font, border and color come from the staged copy because their handlers never touch
            // the controls' values. Position, size, width, alignment and format are read straight
            // from the controls.
            CData2.FontName = CData.FontName;
            CData2.FontSiza = CData.FontSiza;           

            // int.Parse cannot fail here when save is reached through OK_Click, which has already
            // run TryParse on these four boxes.
            CData2.X = int.Parse(X.Text);
            CData2.Y = int.Parse(Y.Text);
            CData2.W = int.Parse(W.Text);
            CData2.H = int.Parse(H.Text);
            CData2.BorderWidth =(int)BorderWidth.Value;
            CData2.TextAlign = TextAComboBox.SelectedIndex ;

            // If nothing is selected, SelectedItem is null and ToString throws. The catch then
            // leaves StrValue and GUID_Value as they were. If the cast fails instead, StrValue is
            // already updated but GUID_Value is not.
            try
            {
                CData2.StrValue = PVComboBox.SelectedItem.ToString() + ":ÞíãÉ";
                AttendanceParamData.AttendanceParamNode n = (AttendanceParamData.AttendanceParamNode)PVComboBox.SelectedItem;
                CData2.GUID_Value = n.guidNode;
            }
            catch (Exception)
            { }

            CData2.ValueType = 3;
            CData2.FieldName = null;
            CData2.ValueFormat = ValueFComboBox.Text;
            CData2.TextAlign = TextAComboBox.SelectedIndex;
            CData2.BorderBottom = CData.BorderBottom;
            CData2.BorderLeft = CData.BorderLeft;
            CData2.BorderRight = CData.BorderRight;
            CData2.BorderTop = CData.BorderTop;
            CData2.BackColor = CData.BackColor;

        }

        /// <summary>
        /// Item order sets the TextAlign index, from 0 = TopLeft through 8 = BottomRight, then 9 to
        /// 11 for the three Justify entries. Load and save both depend on this order.
        /// </summary>
        void fillTextAComboBox()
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

        private void Coupon_ColValue_Properties_Load(object sender, EventArgs e)
        {
            // The list must be filled before SelectedIndex is set from CData.TextAlign, which
            // happens further down. An index outside 0 to 11 makes the setter throw.
            fillTextAComboBox();

            ValueFComboBox.Text = CData.ValueFormat;

            fontDialog1.Font = new System.Drawing.Font(CData.FontName, CData.FontSiza);

            // The parameter list must be filled before the loop below searches it for the saved
            // GUID.
            FillParamList();
                      
            X.Text = CData.X.ToString() ;
            Y.Text = CData.Y.ToString() ;
            W.Text = CData.W.ToString() ;
            H.Text = CData.H.ToString() ;
            // The value must lie within the control's Minimum and Maximum, or NumericUpDown
            // throws. It replaces the designer default of 7.
            BorderWidth.Value = CData.BorderWidth;

            // A flag of 1 draws the side as FixedSingle. Any other value shows Fixed3D, meaning
            // off.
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

            TextAComboBox.SelectedIndex = CData.TextAlign;

            // The first node whose guidNode equals the stored GUID_Value is selected. With no
            // match the list keeps no selection, and save then keeps the old value.
            for (int i = 0; i < PVComboBox.Items.Count; i++)
            {
                AttendanceParamData.AttendanceParamNode name = (AttendanceParamData.AttendanceParamNode)PVComboBox.Items[i];
                if (name.guidNode == CData.GUID_Value)
                {
                    PVComboBox.SelectedIndex = i;
                    break;
                }
            }

            Colorpanel.BackColor = Color.FromArgb(CData.BackColor);

        }

        void FillParamList()
        {
            foreach (AttendanceParamData.AttendanceParamNode n in AttendanceParamData.GetAttendanceParamsList())
            {
                PVComboBox.Items.Add(n);
            }

        }

        /// <summary>
        /// Lets through only the digits 0 to 9 and backspace (char 8). Setting Handled suppresses
        /// every other key, so a minus sign cannot be typed, but pasted text is not filtered.
        /// </summary>
        private void textKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '0' || e.KeyChar == (char)8 || e.KeyChar == '1' || e.KeyChar == '2' || e.KeyChar == '3' ||
               e.KeyChar == '4' || e.KeyChar == '5' || e.KeyChar == '6' || e.KeyChar == '7' || e.KeyChar == '8' || e.KeyChar == '9')
            { e.Handled = false; }
            else
            { e.Handled = true; }
        }

        private void OK_Click(object sender, EventArgs e)
        {
            int n;
            // n is only a scratch target. Any box that is empty, non-numeric or too large for int,
            // such as "99999999999", makes the click return silently and keeps the dialog open.
            if (!int.TryParse(X.Text, out n) || !int.TryParse(Y.Text, out n) ||
                !int.TryParse(W.Text, out n) || !int.TryParse(H.Text, out n))
            {
                return;
            }
            save();
            Close();
        }

        private void Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FontB_Click(object sender, EventArgs e)
        {
            // The dialog result is not checked, so whatever Font the dialog holds afterwards is
            // copied into the working row.
            fontDialog1.ShowDialog();            
            CData.FontName = fontDialog1.Font.Name;
            CData.FontSiza = fontDialog1.Font.Size;
        }

        /// <summary>
        /// Toggles this side: 0 becomes 1 (FixedSingle), and any other value becomes 0 (Fixed3D).
        /// The other three side handlers follow the same pattern.
        /// </summary>
        private void Right_border_Click(object sender, EventArgs e)
        {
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

        private void Bottom_Border_Click(object sender, EventArgs e)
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

        private void Left_Border_Click(object sender, EventArgs e)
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

        private void Top_Border_Click(object sender, EventArgs e)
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
        /// The color is stored as an ARGB int via ToArgb, which Load turns back into a Color with
        /// Color.FromArgb.
        /// </summary>
        private void Colorpanel_DoubleClick(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                Colorpanel.BackColor = colorDialog1.Color;
                CData.BackColor = Colorpanel.BackColor.ToArgb();
            }
        
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control, applies text and layout from the resources returned by
        /// CouponDialogLayouts, and wires the click, key-press, double-click and Load handlers.
        /// </summary>
        private void InitializeComponent()
        {
            CodeResources resources = CouponDialogLayouts.Coupon_ColValue_Properties();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.PVComboBox = new System.Windows.Forms.ComboBox();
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
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.RightLabel = new System.Windows.Forms.Label();
            this.LeftLabel = new System.Windows.Forms.Label();
            this.DownLable = new System.Windows.Forms.Label();
            this.TopLabel = new System.Windows.Forms.Label();
            this.BorderWidth = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.BorderDown = new System.Windows.Forms.Button();
            this.BorderUp = new System.Windows.Forms.Button();
            this.BorderLeft = new System.Windows.Forms.Button();
            this.BorderRight = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.Colorpanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BorderWidth)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.PVComboBox);
            this.groupBox3.Controls.Add(this.Font);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.ValueFComboBox);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.TextAComboBox);
            this.groupBox3.Controls.Add(this.label4);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // PVComboBox
            // 
            this.PVComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PVComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.PVComboBox, "PVComboBox");
            this.PVComboBox.Name = "PVComboBox";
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
            // 
            // ValueFComboBox
            // 
            this.ValueFComboBox.FormattingEnabled = true;
            this.ValueFComboBox.Items.AddRange(new object[] {
            resources.GetString("ValueFComboBox.Items"),
            resources.GetString("ValueFComboBox.Items1"),
            resources.GetString("ValueFComboBox.Items2"),
            resources.GetString("ValueFComboBox.Items3"),
            resources.GetString("ValueFComboBox.Items4"),
            resources.GetString("ValueFComboBox.Items5")});
            resources.ApplyResources(this.ValueFComboBox, "ValueFComboBox");
            this.ValueFComboBox.Name = "ValueFComboBox";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // TextAComboBox
            // 
            this.TextAComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TextAComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.TextAComboBox, "TextAComboBox");
            this.TextAComboBox.Name = "TextAComboBox";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.X);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.H);
            this.groupBox1.Controls.Add(this.W);
            this.groupBox1.Controls.Add(this.Y);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label10);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // X
            // 
            this.X.BackColor = System.Drawing.SystemColors.HighlightText;
            resources.ApplyResources(this.X, "X");
            this.X.Name = "X";
            this.X.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textKeyPress);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // H
            // 
            this.H.BackColor = System.Drawing.SystemColors.HighlightText;
            resources.ApplyResources(this.H, "H");
            this.H.Name = "H";
            this.H.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textKeyPress);
            // 
            // W
            // 
            this.W.BackColor = System.Drawing.SystemColors.HighlightText;
            resources.ApplyResources(this.W, "W");
            this.W.Name = "W";
            this.W.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textKeyPress);
            // 
            // Y
            // 
            this.Y.BackColor = System.Drawing.SystemColors.HighlightText;
            resources.ApplyResources(this.Y, "Y");
            this.Y.Name = "Y";
            this.Y.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textKeyPress);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.OK_Click);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.Close_Click);
            // 
            // groupBox2
            // 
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
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // RightLabel
            // 
            this.RightLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.RightLabel, "RightLabel");
            this.RightLabel.Name = "RightLabel";
            // 
            // LeftLabel
            // 
            this.LeftLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.LeftLabel, "LeftLabel");
            this.LeftLabel.Name = "LeftLabel";
            // 
            // DownLable
            // 
            this.DownLable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.DownLable, "DownLable");
            this.DownLable.Name = "DownLable";
            // 
            // TopLabel
            // 
            this.TopLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.TopLabel, "TopLabel");
            this.TopLabel.Name = "TopLabel";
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // BorderDown
            // 
            resources.ApplyResources(this.BorderDown, "BorderDown");
            this.BorderDown.Name = "BorderDown";
            this.BorderDown.UseVisualStyleBackColor = true;
            this.BorderDown.Click += new System.EventHandler(this.Bottom_Border_Click);
            // 
            // BorderUp
            // 
            resources.ApplyResources(this.BorderUp, "BorderUp");
            this.BorderUp.Name = "BorderUp";
            this.BorderUp.UseVisualStyleBackColor = true;
            this.BorderUp.Click += new System.EventHandler(this.Top_Border_Click);
            // 
            // BorderLeft
            // 
            resources.ApplyResources(this.BorderLeft, "BorderLeft");
            this.BorderLeft.Name = "BorderLeft";
            this.BorderLeft.UseVisualStyleBackColor = true;
            this.BorderLeft.Click += new System.EventHandler(this.Left_Border_Click);
            // 
            // BorderRight
            // 
            resources.ApplyResources(this.BorderRight, "BorderRight");
            this.BorderRight.Name = "BorderRight";
            this.BorderRight.UseVisualStyleBackColor = true;
            this.BorderRight.Click += new System.EventHandler(this.Right_border_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.Colorpanel);
            this.groupBox4.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // Colorpanel
            // 
            this.Colorpanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.Colorpanel, "Colorpanel");
            this.Colorpanel.Name = "Colorpanel";
            this.Colorpanel.DoubleClick += new System.EventHandler(this.Colorpanel_DoubleClick);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Coupon_ColValue_Properties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Coupon_ColValue_Properties";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.Coupon_ColValue_Properties_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BorderWidth)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);

        }


    }
}
