/*
 * A TreeView subclass that adds no members of its own.
 */
using System.Windows.Forms;

namespace ControlLibrary
{
	public class BaseTree:TreeView
	{
		public BaseTree()
		{
		}
	}
}
