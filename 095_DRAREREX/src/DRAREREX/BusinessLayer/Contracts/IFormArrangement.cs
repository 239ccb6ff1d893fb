/*
 * Describes a form's arrangement: its kind, screen id, window state, floating-point bounds,
 * default layout id and layout, map arrangements, top panel pin state, layout paging as an int,
 * and selected archives.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IFormArrangement
	{
		ApplicationFormKind FormKind { get; }
		string ScreenId { get; set; }
		FormWindowState WindowState { get; set; }
		RectangleF Bounds { get; set; }
		Guid DefaultLayoutId { get; set; }
		ILayout Layout { get; set; }
	    IMapArrangementCollection MapArrangementCollection { get; set; }
		
		bool TopPanelPinnedState { get; set; }
		int LayoutPagingActive { get; set; }
        ISelectedArchivesCollection SelectedArchives { get; set; }
	}
}
