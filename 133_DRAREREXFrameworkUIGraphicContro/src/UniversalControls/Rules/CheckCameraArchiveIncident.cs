/*
 * Edits a macro rule that checks a camera's archive for records and branches into success and
 * failure child rule lists. FillProperties adds camera, archive, check-depth and two branch
 * property views. CreateRequiredParameters loads the saved rule values into those views, and
 * OnModifiedChanged copies edits back into Rule. The archive list depends on Rule.Camera, so the
 * archive data source and the validity check both read Rule.Camera at the moment they run. The
 * archive is selectable only when exactly one camera is chosen and its identifier holds at least
 * two '/' characters.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("MacroRulesView_CheckRecordInArchiveRuleView")]
	public class CheckRecordInArchiveRuleViewBase<T> : MacroObjectRuleView<T>, IPositiveAndNegativeChildRules where T : GuiCheckArchiveRecordRule
	{
		protected override void FillProperties()
		{
			base.FillProperties();

			this.AddProperty<SingleCameraPropertyView>();
			this.AddProperty<ArchivePropertyView>();
			this.AddProperty<CheckDepthPropertyView>();
			this.AddProperty<CheckRecordInArchivePositivePropertyView>();
			this.AddProperty<CheckRecordInArchiveNegativePropertyView>();
		}

		public global::System.Collections.Generic.List<GuiMacroRule> GetPositiveRules()
		{
			return Rule.SuccessRules;
		}

		public global::System.Collections.Generic.List<GuiMacroRule> GetNegativeRules()
		{
			return Rule.FailureRules;
		}

		protected override string HeaderImage
		{
			get { return "Rules.TwoZones"; }
		}


		/// <summary>
		/// Runs as async void, so callers don't wait for it and the archive items load after the
		/// base setup has returned. If loading is cancelled, the archive value and enabled state
		/// are left as they were.
		/// </summary>
		protected override async void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();

			if (Source == null)
				return;

			this.PropertyControls<CheckDepthPropertyView>().First().Value = Rule.CheckDepth;

			//Select cameras
			var cameras = this.PropertyControls<SingleCameraPropertyView>().First();
			cameras.IsEmptyValueAllowed = false;
			// Passing the rule field by ref lets the helper write back into Rule.Camera.
			SetPropertyViewValue(cameras, ref Rule.Camera);
			
			//Select archives
			var archive = this.PropertyControls<ArchivePropertyView>().First();
			archive.Caption = StringResources.AutomaticRule_RecordToArchive_RecordInArchiveFieldName;
			archive.IsEmptyValueAllowed = false;
			try
			{
				// Items must be loaded before the saved archive is applied, since the data source
				// builds the list from Rule.Camera as set just above.
				await archive.UpdateItemsAsync();
			}
			catch (OperationCanceledException)
			{
				return;
			}
			SetPropertyViewValue(archive, ref Rule.Archive);
			// Example: a single camera "a/b/c" has two '/' and enables the archive, while "a/b"
			// has one and leaves it disabled; selecting two cameras also disables it.
			archive.IsEnabled = cameras.Value?.Length == 1 && cameras.Value.First().Count(c => c == '/') > 1;

			await setArchiveValidState(archive);
		}

		/// <summary>
		/// Valid only when the archive is enabled, has a value, and Rule.Archive is among the
		/// archives fetched for Rule.Camera; because &amp;&amp; short-circuits, the fetch runs only
		/// if the first two checks pass.
		/// </summary>
		private async Task setArchiveValidState(ArchivePropertyView archive)
		{
			//Check if default archive set and exists.
			archive.SetValidState(
				archive.IsEnabled &&
				!archive.Value.IsNullOrEmpty() &&
				(await GetArchivesWithReplicasAsync(Rule.Camera)).Any((cameraArchive => cameraArchive.Value == Rule.Archive)));
		}
		
		/// <summary>
		/// Order matters: Rule.Camera is updated before the archive items reload, because the
		/// archive data source queries archives for Rule.Camera.
		/// </summary>
		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();

			var cameras = this.PropertyControls<SingleCameraPropertyView>().First();
			var camera = cameras.Value?.FirstOrDefault();
			
			var isCameraChanged = Rule.Camera != camera;
			Rule.Camera = camera;
			
			var archive = this.PropertyControls<ArchivePropertyView>().First();

			try
			{
				await archive.UpdateItemsAsync();
			}
			catch (OperationCanceledException)
			{
				return;
			}

			// The camera's default archive replaces the selection only when the camera changed, so
			// edits to other fields keep the chosen archive.
			if (isCameraChanged)
				archive.Value = await GetCameraDefaultArchiveAsync(camera);
			
			// As in setup, this tests the number of selected cameras.
			archive.IsEnabled = cameras.Value?.Length == 1 && camera.Count(c => c == '/') > 1;

			// A disabled archive is stored as empty, so the saved rule drops an archive that no
			// longer applies.
			Rule.Archive = archive.IsEnabled ? archive.Value : string.Empty;
			
			await setArchiveValidState(archive);
			Rule.CheckDepth = this.PropertyControls<CheckDepthPropertyView>().First().Value;
		}

		protected override object GetChildDataSource(ViewWithProperties view)
		{
			if ((Source == null))
			{
				return base.GetChildDataSource(view);
			}

			switch (view)
			{
				case SingleCameraPropertyView _:
					return GetCameraDataSource();
				case ArchivePropertyView _:
					// The lambda reads Rule.Camera on each fetch, not when the data source is
					// created.
					return new ComponentPropertyView.ComponentDataSource { SelectAsync = token => GetArchivesWithReplicasAsync(Rule.Camera, token) };
				default:
					return base.GetChildDataSource(view);
			}
		}

		public override string GetStatus()
		{
			// The status line joins the camera, archive and depth summaries with " | ".
			return StringHelper.Join(new global::System.Collections.Generic.List<string>
				{
					this.PropertyControls<SingleCameraPropertyView>().First().GetStatus(),
					this.PropertyControls<ArchivePropertyView>().First().GetStatus(),
					this.PropertyControls<CheckDepthPropertyView>().First().GetStatus()
				},
				" | ");
		}

	}

	[Caption("Rules_DoIfArchiveVideoExists")]
	public class CheckRecordInArchivePositivePropertyView : PositivePropertyView
	{
	}

	[Caption("Rules_DoIfNoArchiveVideo")]
	public class CheckRecordInArchiveNegativePropertyView : NegativePropertyView
	{
	}

	[Caption("MacroRulesView_CheckRecordInArchiveRuleView")] 
	public class CheckRecordInArchiveRuleView : CheckRecordInArchiveRuleViewBase<GuiCheckArchiveRecordRule>
	{
	}

	[Caption("Rules_CheckArchiveProtectedRecord")]
	[Obsolete("Deprecated. Used only for backward compatibility to display saved rules.")]
	public class CheckProtectedRecordInArchiveRuleView : CheckRecordInArchiveRuleViewBase<GuiCheckArchiveProtectedRecordRule>
	{
	}
}
