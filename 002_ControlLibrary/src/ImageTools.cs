using System.Drawing;
using System.IO;
using System.Reflection;

namespace ControlLibrary
{
	public class ImageTools
	{
		/// <summary>
		/// An image embedded in an assembly under this resource name, or null when it has none.
		/// </summary>
		public static Image CreateImageFromResources(string name, Assembly assembly)
		{
			Stream stream = assembly.GetManifestResourceStream(name);
			if (stream == null)
				return null;
			return new Bitmap(stream);
		}
	}
}
