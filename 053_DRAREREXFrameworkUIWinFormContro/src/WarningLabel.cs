/*
 * Two label types, plain and 3D, that add nothing to their base classes apart from implementing
 * IWarningLabel.
 */
using System.Windows.Forms;
using System.ComponentModel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Framework.UI.WinFormControls
{
	public class WarningLabel : Label, IWarningLabel
	{
	}

	public class WarningLabel3D : Label3D, IWarningLabel
	{
		public WarningLabel3D(IContainer container) : base(container)
		{
		}
	}
}
