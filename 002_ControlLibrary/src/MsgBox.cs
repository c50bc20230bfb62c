namespace ControlLibrary
{
	/// <summary>
	/// The program's message box; AnimateMsgBox pairs a form size with one of its animation styles.
	/// </summary>
	public class MsgBox
	{
		/// <summary>
		/// How the message box comes onto the screen.
		/// </summary>
		public enum AnimateStyle
		{
			SlideDown,
			FadeIn,
			ZoomIn
		}
	}
}
