using System;
using System.Drawing;
using System.Windows.Forms;
using Business;

namespace ControlLibrary
{
	/// <summary>
	/// The attendance calendar on screen: one row a day, Col hours a row, PartCount cells an hour,
	/// each cell in the colour of the first time state (in the state list's order) whose bit it
	/// carries. The grid itself is the model Business.BaseAttCalendar; this control draws it and
	/// offers a context menu on the cell under the mouse.
	/// </summary>
	public class AttendanceCalendar : UserControl
	{
		public enum MenuType
		{
			None,
			CellMenu
		}

		protected BaseAttCalendar m_Calendar = new BaseAttCalendar();
		protected ContextMenu contextMenu;
		// What the context menu was opened on, and the cell under it (-1 when none).
		protected MenuType menuType = MenuType.None;
		protected int cellUnderMenu = -1;
		/// <summary>
		/// Time states with their colours; loaded from the database on the first paint when null.
		/// </summary>
		public AttendanceBusiness.TimeStateCollection m_TimeStates;

		// Width of the day-number column and height of the hour row and of each day row.
		protected int m_HeaderWidth = 24;
		protected int m_HeaderHeight = 16;
		protected int m_RowHeight = 18;

		public AttendanceCalendar()
		{
			this.DoubleBuffered = true;
			this.AutoScroll = true;
			this.BackColor = SystemColors.Window;
			contextMenu = new ContextMenu();
			contextMenu.Popup += new EventHandler(contextMenu_OnPopup);
			this.ContextMenu = contextMenu;
		}

		public BaseAttCalendarData data
		{
			get { return m_Calendar.data; }
		}
		public int PartCount
		{
			get { return m_Calendar.PartCount; }
			set { m_Calendar.PartCount = value; }
		}
		public int Col
		{
			get { return m_Calendar.Col; }
			set { m_Calendar.Col = value; }
		}
		public int FirstDay
		{
			get { return m_Calendar.FirstDay; }
			set { m_Calendar.FirstDay = value; }
		}
		public int StartHour
		{
			get { return m_Calendar.StartHour; }
			set { m_Calendar.StartHour = value; }
		}
		/// <summary>
		/// Number of days; setting it lays out a new, empty grid.
		/// </summary>
		public int Row
		{
			get { return m_Calendar.Row; }
			set
			{
				m_Calendar.Row = value;
				this.AutoScrollMinSize = new Size(0, m_HeaderHeight + value * m_RowHeight);
				Invalidate();
			}
		}

		protected virtual bool isShowActualWorkState()
		{
			return false;
		}

		/// <summary>
		/// The number written at the head of a row.
		/// </summary>
		protected virtual int DrawDayNum(int row)
		{
			return row + 1;
		}

		protected virtual void contextMenu_OnPopup(object sender, EventArgs e)
		{
		}

		float CellWidth()
		{
			return (ClientSize.Width - m_HeaderWidth) / (float)(Col * PartCount);
		}

		/// <summary>
		/// Index in data.cells of the cell at a point of the control, or -1 off the grid.
		/// </summary>
		public int CellAt(Point p)
		{
			int x = p.X - AutoScrollPosition.X - m_HeaderWidth;
			int y = p.Y - AutoScrollPosition.Y - m_HeaderHeight;
			float w = CellWidth();
			if (x < 0 || y < 0 || w <= 0)
				return -1;
			int row = y / m_RowHeight;
			int cell = (int)(x / w);
			if (row >= Row || cell >= Col * PartCount)
				return -1;
			return row * Col * PartCount + cell;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				cellUnderMenu = CellAt(e.Location);
				menuType = (cellUnderMenu >= 0) ? MenuType.CellMenu : MenuType.None;
			}
			base.OnMouseDown(e);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Invalidate();
		}

		/// <summary>
		/// Colour of a cell's first state in the list, or Color.Empty when it carries none.
		/// </summary>
		protected Color GetCellColor(long flage)
		{
			if (m_TimeStates != null)
			{
				foreach (AttendanceBusiness.TimeState s in m_TimeStates)
				{
					if (s.FlagValue != 0 && (flage & s.FlagValue) != 0)
						return Color.FromArgb(s.AColor, s.RColor, s.GColor, s.BColor);
				}
			}
			return Color.Empty;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (m_TimeStates == null && !DesignMode)
				m_TimeStates = new AttendanceBusiness().GetTimeStateAllType(isShowActualWorkState());
			Graphics g = e.Graphics;
			g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
			int cellsInRow = Col * PartCount;
			float w = CellWidth();
			float hourW = w * PartCount;
			// Hours, counted from the hour the day starts.
			for (int c = 0; c < Col; c++)
			{
				float x = m_HeaderWidth + c * hourW;
				g.DrawLine(SystemPens.ControlDark, x, 0, x, m_HeaderHeight + Row * m_RowHeight);
				g.DrawString(((StartHour + c) % 24).ToString(), Font, SystemBrushes.ControlText, x, 1);
			}
			for (int r = 0; r < Row && r < data.m_Row.Length; r++)
			{
				int y = m_HeaderHeight + r * m_RowHeight;
				// Days off have a grey row.
				if (!data.m_Row[r].m_OnDay)
					g.FillRectangle(SystemBrushes.Control, m_HeaderWidth, y, cellsInRow * w, m_RowHeight);
				g.DrawString(DrawDayNum(r).ToString(), Font, SystemBrushes.ControlText, 1, y + 2);
				for (int c = 0; c < cellsInRow; c++)
				{
					int i = r * cellsInRow + c;
					if (i >= data.cells.Length)
						break;
					BaseAttCalendarData.Cell cell = data.cells[i];
					float x = m_HeaderWidth + c * w;
					Color color = GetCellColor(cell.Flage);
					if (color != Color.Empty)
					{
						using (SolidBrush b = new SolidBrush(color))
							g.FillRectangle(b, x, y + 2, w, m_RowHeight - 4);
					}
					if (cell.Separate)
						g.DrawLine(Pens.Black, x, y, x, y + m_RowHeight);
					// A reading without its pair gets a red mark.
					if (cell.ExceptionInWithoutOut || cell.ExceptionOutWithoutin)
						g.DrawLine(Pens.Red, x, y, x, y + m_RowHeight - 1);
				}
				g.DrawLine(SystemPens.ControlDark, 0, y, m_HeaderWidth + cellsInRow * w, y);
			}
		}
	}
}
