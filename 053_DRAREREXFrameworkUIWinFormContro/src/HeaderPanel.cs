/*
 * A panel that carries an integer Level for IHeaderPanel, which the designer treats as 0 by
 * default.
 */
using System.ComponentModel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public class HeaderPanel : System.Windows.Forms.Panel, IHeaderPanel
	{
		#region IHeaderPanel members

		[DefaultValue(0)]
		public int Level { get; set; }

		#endregion
	}
}
