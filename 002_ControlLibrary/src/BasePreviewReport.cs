/*
 * A DevExpress report base with a caption and an empty, overridable cell-binding hook.
 */
using DevExpress.XtraReports.UI;

namespace ControlLibrary
{
	public class BasePreviewReport :  XtraReport
	{
		public string Caption = "";
		public virtual void BindCells()
		{ }		
	}
}
