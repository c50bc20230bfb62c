/*
 * Edits one report filter condition in a modal dialog: the operator list's position plus one is
 * read as Condition.Operators, and each value box is a date picker or a text box chosen by the
 * field's type. The field is set before InitializeComponent, which builds the boxes from it. Only
 * OK writes back, and only after every needed value converts; Cancel or a failed conversion leaves
 * the condition untouched.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DataAccess.RT;

namespace ControlLibrary
{
	/// <summary>
	/// Edits one filter condition on a field: the test and its value (two for Between), read as the
	/// field's type. OK writes them into the condition passed in.
	/// </summary>
	public class CondForm : BaseForm
	{
		private Field m_Field;
		private Condition m_Condition;
		private ComboBox OperatorCmb;
		private Control ValueBox;
		private Control Value2Box;
		private Label AndLabel;
		private Button OkBtn;
		private Button CancelBtn;

		public CondForm(Field field, Condition cond)
		{
			m_Field = field;
			m_Condition = cond;
			// Must follow the field assignment, since NewValueBox reads m_Field, and come before
			// SelectedIndex is set, because the change handler touches Value2Box and AndLabel.
			InitializeComponent();
			// An unset condition opens on the first entry, "="; otherwise the list position is the
			// enum value minus one. Setting it fires the change handler, so a stored Between
			// condition shows the second box at once.
			OperatorCmb.SelectedIndex = cond.m_Operator == Condition.Operators.None ? 0 : (int)cond.m_Operator - 1;
			SetBoxValue(ValueBox, cond.m_Value);
			SetBoxValue(Value2Box, cond.m_Value2);
		}

		private bool IsDate
		{
			get { return m_Field.m_Type == typeof(DateTime); }
		}

		private Control NewValueBox()
		{
			if (IsDate)
			{
				DateTimePicker picker = new DateTimePicker();
				picker.Format = DateTimePickerFormat.Custom;
				picker.CustomFormat = m_Field.m_TimeOnly ? "HH:mm" : "yyyy/MM/dd";
				picker.ShowUpDown = m_Field.m_TimeOnly;
				return picker;
			}
			return new TextBox();
		}

		private void SetBoxValue(Control box, object value)
		{
			if (value == null)
				return;
			if (box is DateTimePicker && value is DateTime)
				((DateTimePicker)box).Value = (DateTime)value;
			else
				box.Text = Convert.ToString(value);
		}

		/// <summary>A box's value as the field's type; Contains always takes text.</summary>
		private object GetBoxValue(Control box)
		{
			if (box is DateTimePicker)
				return ((DateTimePicker)box).Value;
			if (m_Field.m_Type == null || m_Field.m_Type == typeof(string) || OperatorCmb.SelectedIndex + 1 == (int)Condition.Operators.Contains)
				return box.Text;
			// Text that does not read as the type, including empty text for a number, throws here,
			// and OkBtn_Click reports it.
			return Convert.ChangeType(box.Text, m_Field.m_Type, CultureInfo.CurrentCulture);
		}

		private void OperatorCmb_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool between = OperatorCmb.SelectedIndex + 1 == (int)Condition.Operators.Between;
			Value2Box.Visible = between;
			AndLabel.Visible = between;
		}

		/// <summary>A value that does not read as the field's type is reported and the form stays open.</summary>
		private void OkBtn_Click(object sender, EventArgs e)
		{
			Condition.Operators op = (Condition.Operators)(OperatorCmb.SelectedIndex + 1);
			// value2 stays null unless the operator is Between, so OK clears any earlier second
			// value.
			object value, value2 = null;
			try
			{
				value = GetBoxValue(ValueBox);
				if (op == Condition.Operators.Between)
					value2 = GetBoxValue(Value2Box);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, this.Text);
				return;
			}
			m_Condition.m_Operator = op;
			m_Condition.m_Value = value;
			m_Condition.m_Value2 = value2;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void CancelBtn_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void InitializeComponent()
		{
			this.OperatorCmb = new ComboBox();
			this.ValueBox = NewValueBox();
			this.Value2Box = NewValueBox();
			this.AndLabel = new Label();
			this.OkBtn = new Button();
			this.CancelBtn = new Button();
			this.SuspendLayout();
			this.OperatorCmb.DropDownStyle = ComboBoxStyle.DropDownList;
			this.OperatorCmb.Items.AddRange(new object[] { "=", "<>", ">", ">=", "<", "<=", "Between", "Contains" });
			this.OperatorCmb.Location = new Point(12, 12);
			this.OperatorCmb.Size = new Size(90, 21);
			this.OperatorCmb.SelectedIndexChanged += new EventHandler(this.OperatorCmb_SelectedIndexChanged);
			this.ValueBox.Location = new Point(110, 12);
			this.ValueBox.Size = new Size(150, 21);
			this.AndLabel.Location = new Point(110, 40);
			this.AndLabel.Size = new Size(150, 16);
			this.AndLabel.Text = "and";
			this.Value2Box.Location = new Point(110, 58);
			this.Value2Box.Size = new Size(150, 21);
			this.OkBtn.Location = new Point(90, 95);
			this.OkBtn.Size = new Size(80, 26);
			this.OkBtn.Text = "OK";
			this.OkBtn.Click += new EventHandler(this.OkBtn_Click);
			this.CancelBtn.Location = new Point(180, 95);
			this.CancelBtn.Size = new Size(80, 26);
			this.CancelBtn.Text = "Cancel";
			this.CancelBtn.Click += new EventHandler(this.CancelBtn_Click);
			this.AcceptButton = this.OkBtn;
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new Size(274, 133);
			this.Controls.AddRange(new Control[] { this.OperatorCmb, this.ValueBox, this.AndLabel, this.Value2Box, this.OkBtn, this.CancelBtn });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.Name = "CondForm";
			this.Text = m_Field.m_FieldCaption;
			this.ResumeLayout(false);
		}
	}
}
