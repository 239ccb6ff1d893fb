/*
 * Adds one camera property to the generic action rule view for any GuiArmRule. The camera property
 * is registered after the base properties. Once a source is set, the view is captioned and loaded
 * from Rule.Camera. It gets the camera data source when it asks for child data. On every
 * modified-state change, the view's value is copied back into Rule.Camera.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public class CameraRuleView<T> : ActionRuleView<T> where T : GuiArmRule
	{
		protected override void FillProperties()
		{
			base.FillProperties();
			AddProperty<CameraPropertyView>(1, 1, false);
		}

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			if (Source != null)
			{
				var cameraView = PropertyControls<CameraPropertyView>().First();
				cameraView.Caption = StringResources.Rules_Camera;
				SetPropertyViewValue(cameraView, ref Rule.Camera);
			}
		}

		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();

			Rule.Camera = PropertyControls<CameraPropertyView>().First().Value;
		}


		protected override object GetChildDataSource(ViewWithProperties view)
		{
			if (Source != null && view is CameraPropertyView)
			{
				// Every flag passed here is false; other views go to the base implementation.
				return GetCameraDataSource(false, false, false, false, false, false);
			}

			return base.GetChildDataSource(view);
		}


	}
}
