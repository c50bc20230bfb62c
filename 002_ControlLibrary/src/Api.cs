using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ControlLibrary
{
	/// <summary>
	/// Window messages sent to the program's own controls. On Windows they go through user32; where there
	/// is no user32 (Mono on Linux) the two messages the program sends are handed to the control directly:
	/// a character typed into a text box, and an Up or Down key moving a grid's current row.
	/// </summary>
	public class Api
	{
		public const int WM_KEYDOWN = 0x0100;
		public const int WM_CHAR = 0x0102;

		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		private static extern int SendMessageW32(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		public static int SendMessage(int hWnd, int msg, int wParam, int lParam)
		{
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				return SendMessageW32(new IntPtr(hWnd), msg, new IntPtr(wParam), new IntPtr(lParam));

			Control control = Control.FromHandle(new IntPtr(hWnd));
			TextBoxBase textBox = control as TextBoxBase;
			DataGridView grid = control as DataGridView;
			if (msg == WM_CHAR && textBox != null)
			{
				char ch = (char)wParam;
				if (ch == '\b')
				{
					if (textBox.SelectionLength == 0 && textBox.SelectionStart > 0)
						textBox.Select(textBox.SelectionStart - 1, 1);
					textBox.SelectedText = "";
				}
				else if (!char.IsControl(ch))
					textBox.SelectedText = ch.ToString();
			}
			else if (msg == WM_KEYDOWN && grid != null && grid.Rows.Count > 0 && (wParam == (int)Keys.Down || wParam == (int)Keys.Up))
			{
				int row = grid.CurrentCell != null ? grid.CurrentCell.RowIndex : -1;
				row = Math.Max(0, Math.Min(grid.Rows.Count - 1, row + (wParam == (int)Keys.Down ? 1 : -1)));
				DataGridViewColumn first = grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
				int col = grid.CurrentCell != null ? grid.CurrentCell.ColumnIndex : first != null ? first.Index : -1;
				if (col >= 0)
					grid.CurrentCell = grid[col, row];
			}
			return 0;
		}
	}
}
