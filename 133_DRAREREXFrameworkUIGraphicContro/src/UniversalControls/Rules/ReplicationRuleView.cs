/*
 * Configures a replication rule on top of Base2ExportRuleView. It turns off agent and
 * track-detector support. Cameras come from GetCameraDataSource with only its fifth flag set.
 * Archive choices come from GetReplicasAsync, with no preselected default. An archive is valid
 * only when it matches one of the replicas of the first chosen camera.
 */
using System.Linq;
using DRAREREX.Framework.UI.LocalizableResources;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	/// <summary>
	/// правило репликации архива в видеоархив удалённого узла.
	/// </summary>
	[Caption(nameof(StringResources.MacroRulesView_ReplicationRuleView))]
	public class ReplicationRuleView : Base2ExportRuleView<GuiReplicationRule>
	{
		#region Инициализация

		protected override bool IsAgentNeeded => false;

		protected override bool TrackDetectorsSupported => false;

		/// <summary>
		/// Создаёт обязательные параметры для правила репликации архива в видеоархив удалённого узла.
		/// </summary>
		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			if (Source != null)
			{
				// The offline option is added only after base setup and only when Source is set.
				PropertyControls<ZoneOrDurationPropertyView>().First().ShowOfflineOption();
			}
		}

		protected override GroupComponentPropertyView.ComponentDataSource GetCamerasWithArchivesOnlyDataSource()
			=> GetCameraDataSource(false, false, false, false, true, false);

		protected override Task<string> GetArchiveDefaultValue(CameraPropertyView camera) => Task.FromResult<string>(null);

		protected override async Task SetArchiveValidState(ArchivePropertyView archive)
		{
			// Validity is checked against Rule.Archive, not archive.Value. A disabled or empty
			// archive field is always invalid.
			archive.SetValidState(
				archive.IsEnabled && !archive.Value.IsNullOrEmpty()
				&& (await GetReplicasAsync(Rule.Camera?.FirstOrDefault())).Any(
					cameraArchive => cameraArchive.Value == Rule.Archive));
		}

		#endregion Инициализация

		/// <summary>
		/// Replicas are requested for a camera only when exactly one is selected; otherwise null is
		/// passed.
		/// </summary>
		protected override ComponentPropertyView.ComponentDataSource GetArchiveDataSource() =>
			new ComponentPropertyView.ComponentDataSource
			{
				SelectAsync = token => GetReplicasAsync(
					Rule.Camera?.Length == 1
						? Rule.Camera.First()
						: null,
					token),
			};
	}
}
