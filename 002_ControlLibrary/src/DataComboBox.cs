using System.Windows.Forms;

namespace ControlLibrary
{
	/// <summary>
	/// Base of the combos that fill themselves from the database: each kind loads its own list
	/// in FillData.
	/// </summary>
	public class DataComboBox : ComboBox
	{
		public DataComboBox()
		{
		}

		/// <summary>
		/// Loads the items. The base has no list of its own, so it adds nothing.
		/// </summary>
		public virtual void FillData()
		{
		}
	}
}
