using System;

namespace DRAREREX.Framework.UI.Controllers
{
	public partial class LayoutSelectorController
	{
		public event EventHandler LayoutSaved;
	}
}
