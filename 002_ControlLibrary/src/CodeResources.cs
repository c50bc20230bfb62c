using System.Collections.Generic;
using System.ComponentModel;

namespace ControlLibrary
{
	/// <summary>
	/// The layout and captions of a designed form, written in code in place of its resource file, which
	/// is not in the tree. Entries are "control.Property" and a value ("$this" is the form), applied in
	/// the order given by ApplyResources as the form's InitializeComponent calls it; other entries (such
	/// as a combo box's items) are read with GetString.
	/// </summary>
	public class CodeResources
	{
		private readonly List<KeyValuePair<string, object>> m_Entries = new List<KeyValuePair<string, object>>();

		/// <summary>Takes keys and values in turn: "OkBtn.Text", "OK", "OkBtn.Location", new Point(..)...</summary>
		public CodeResources(params object[] keysAndValues)
		{
			for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
				m_Entries.Add(new KeyValuePair<string, object>((string)keysAndValues[i], keysAndValues[i + 1]));
		}

		/// <summary>Sets each property named for this object that it has and may be set.</summary>
		public void ApplyResources(object value, string objectName)
		{
			string prefix = objectName + ".";
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value);
			foreach (KeyValuePair<string, object> entry in m_Entries)
			{
				if (!entry.Key.StartsWith(prefix))
					continue;
				PropertyDescriptor property = properties[entry.Key.Substring(prefix.Length)];
				if (property != null && !property.IsReadOnly)
					property.SetValue(value, entry.Value);
			}
		}

		public string GetString(string name)
		{
			foreach (KeyValuePair<string, object> entry in m_Entries)
				if (entry.Key == name)
					return entry.Value as string;
			return null;
		}
	}
}
