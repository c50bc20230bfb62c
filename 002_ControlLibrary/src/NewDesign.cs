/*
 * Asks for the name and Latin name of a new coupon design and stores its header through
 * AttendanceParamData. On load, the node is given the next design number, which is shown
 * read-only, and its current names fill the edit boxes. OK copies the boxes back to the node,
 * gives it a fresh GUID and inserts it. If the insert throws, the GUID goes back to empty and the
 * exception passes on before the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;

namespace ControlLibrary
{
    /// <summary>
    /// "Save design as": asks for the name of a new coupon design, stores the design header and
    /// gives the node its new guidNode. Cancel leaves guidNode as it is, so nothing is saved.
    /// </summary>
    public class NewDesign : BaseForm
    {
        /// <summary>
        /// The node being named; both Load and OK write their results into it.
        /// </summary>
        private AttendanceParamData.CouponNode m_Node;

        private Label label1;
        private TextBox NumberBox;
        private Label label2;
        private TextBox NameBox;
        private Label label3;
        private TextBox LatinNameBox;
        private Button OkButton;
        private Button CancelButton1;

        public NewDesign(AttendanceParamData.CouponNode node)
        {
            m_Node = node;
            InitializeComponent();
        }

        private void NewDesign_Load(object sender, EventArgs e)
        {
            // The number shown is the one Insertnewdesign gives the design.
            m_Node.Number = AttendanceParamData.designnextnum();
            NumberBox.Text = m_Node.Number.ToString();
            NameBox.Text = m_Node.Name;
            LatinNameBox.Text = m_Node.LatinName;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            m_Node.Name = NameBox.Text;
            m_Node.LatinName = LatinNameBox.Text;
            // Each OK click makes a new GUID before the insert.
            m_Node.guidNode = Guid.NewGuid();
            try
            {
                AttendanceParamData.Insertnewdesign(m_Node);
            }
            catch
            {
                // No header was stored, so the caller must not save details under this GUID.
                m_Node.guidNode = Guid.Empty;
                // DialogResult is never set on this path, so the form stays open.
                throw;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CancelButton1_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.NumberBox = new TextBox();
            this.label2 = new Label();
            this.NameBox = new TextBox();
            this.label3 = new Label();
            this.LatinNameBox = new TextBox();
            this.OkButton = new Button();
            this.CancelButton1 = new Button();
            this.SuspendLayout();
            this.label1.Location = new Point(12, 15);
            this.label1.Size = new Size(80, 20);
            this.label1.Text = "Number";
            this.NumberBox.Location = new Point(100, 12);
            this.NumberBox.Size = new Size(80, 20);
            this.NumberBox.ReadOnly = true;
            this.label2.Location = new Point(12, 43);
            this.label2.Size = new Size(80, 20);
            this.label2.Text = "Name";
            this.NameBox.Location = new Point(100, 40);
            this.NameBox.Size = new Size(220, 20);
            this.label3.Location = new Point(12, 71);
            this.label3.Size = new Size(80, 20);
            this.label3.Text = "Latin name";
            this.LatinNameBox.Location = new Point(100, 68);
            this.LatinNameBox.Size = new Size(220, 20);
            this.OkButton.Location = new Point(164, 104);
            this.OkButton.Size = new Size(75, 25);
            this.OkButton.Text = "OK";
            this.OkButton.Click += new EventHandler(this.OkButton_Click);
            this.CancelButton1.Location = new Point(245, 104);
            this.CancelButton1.Size = new Size(75, 25);
            this.CancelButton1.Text = "Cancel";
            this.CancelButton1.Click += new EventHandler(this.CancelButton1_Click);
            this.AcceptButton = this.OkButton;
            this.CancelButton = this.CancelButton1;
            this.ClientSize = new Size(334, 141);
            this.Controls.AddRange(new Control[] { this.label1, this.NumberBox, this.label2, this.NameBox, this.label3, this.LatinNameBox, this.OkButton, this.CancelButton1 });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewDesign";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Save design as";
            this.Load += new EventHandler(this.NewDesign_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
