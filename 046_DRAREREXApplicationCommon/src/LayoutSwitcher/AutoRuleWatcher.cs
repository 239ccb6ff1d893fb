using System;
using System.Linq;
using System.Reactive.Linq;
using DynamicData;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;

namespace DRAREREX.Application.Common.LayoutSwitcher
{
    /// <summary>
    /// Carries out on this client the GUI actions of macros (the domains' external macro events) that open a layout,
    /// restore the previous one, start or stop a slide show, open a map or open a camera on a monitor. An action
    /// with a role is for the users of that role only.
    /// </summary>
    public class AutoRuleWatcher : BaseLayoutSwitcherWatcher
    {
        private readonly MacroTreeTransformer.GuiActionDataParser _parser = new MacroTreeTransformer.GuiActionDataParser();
        private readonly IBusinessLayerProvider _blProvider;
        private readonly IDisposable _subscription;

        public AutoRuleWatcher(IBusinessLayerProvider blProvider, IMonitorController monitorController)
        {
            _blProvider = Guard.ArgumentNotNull(blProvider, nameof(blProvider));
            Guard.ArgumentNotNull(monitorController, nameof(monitorController));

            _subscription = _blProvider.RootCollection.Roots.Connect()
                .MergeMany(root => root.NotificationService.ExternalMacroEvent.Connect().Select(e => (root, e)))
                .ObserveOnMain()
                .Subscribe(o => processAction(o.root, o.e));
        }

        public override void Dispose()
        {
            base.Dispose();
            _subscription.Dispose();
        }

        private async void processAction(IRootContainer root, ExternalMacroEvent macroEvent)
        {
            var actionId = macroEvent.RulesActionId.ToLower();
            OpenCameraViewMode mode;
            switch (actionId)
            {
                case MacroTreeTransformer.LAYOUT_RULE_ID:
                case MacroTreeTransformer.LAYOUT_RESTORE_RULE_ID:
                case MacroTreeTransformer.LAYOUT_START_SLIDE_SHOW_RULE_ID:
                case MacroTreeTransformer.LAYOUT_STOP_SLIDE_SHOW_RULE_ID:
                case MacroTreeTransformer.LAYOUT_OPEN_MAP_RULE_ID:
                    mode = default;
                    break;
                case MacroTreeTransformer.LAYOUT_CAMERA_RULE_ID_SELECT: mode = OpenCameraViewMode.SELECT; break;
                case MacroTreeTransformer.LAYOUT_CAMERA_RULE_ID_ZOOM_IN: mode = OpenCameraViewMode.ZOOM_IN; break;
                case MacroTreeTransformer.LAYOUT_CAMERA_RULE_ID_ZOOM_OUT: mode = OpenCameraViewMode.ZOOM_OUT; break;
                case MacroTreeTransformer.LAYOUT_CAMERA_RULE_ID_MAP: mode = OpenCameraViewMode.MAP; break;
                case MacroTreeTransformer.LAYOUT_CAMERA_RULE_ID_IMMERSION: mode = OpenCameraViewMode.IMMERSION; break;
                case MacroTreeTransformer.LAYOUT_CAMERA_RULE_ID_ARCHIVE: mode = OpenCameraViewMode.ARCHIVE; break;
                case MacroTreeTransformer.LAYOUT_CAMERA_RULE_ID_MARK: mode = OpenCameraViewMode.MARK; break;
                case MacroTreeTransformer.LAYOUT_CAMERA_RULE_ID_UN_MARK: mode = OpenCameraViewMode.UNMARK; break;
                default:
                    return;
            }

            try
            {
                var data = _parser.Parse<ClientLayoutActionData>(macroEvent.Data, actionId);
                var roleName = data.GetRoleNameOrEmpty();
                if (roleName.Length != 0 && !root.SecurityManager.CurrentUser.Roles.Any(role => role.Name == roleName))
                {
                    return;
                }

                var layoutSwitcher = ServiceLocator.GetInstance<ILayoutSwitcher>();
                switch (actionId)
                {
                    case MacroTreeTransformer.LAYOUT_RULE_ID:
                        if (Guid.TryParse(data.LayoutId, out var layoutId))
                        {
                            await layoutSwitcher.OpenLayoutAsync(layoutId, data.MonitorNumber, data.DomainName);
                        }
                        break;
                    case MacroTreeTransformer.LAYOUT_RESTORE_RULE_ID:
                        layoutSwitcher.RestoreLayout(data.MonitorNumber);
                        break;
                    case MacroTreeTransformer.LAYOUT_START_SLIDE_SHOW_RULE_ID:
                    case MacroTreeTransformer.LAYOUT_STOP_SLIDE_SHOW_RULE_ID:
                        layoutSwitcher.SetSlideShow(actionId == MacroTreeTransformer.LAYOUT_START_SLIDE_SHOW_RULE_ID, data.MonitorNumber, data.SlideshowNumber);
                        break;
                    case MacroTreeTransformer.LAYOUT_OPEN_MAP_RULE_ID:
                        OnOpenMapRequested(data.MonitorNumber, data.Map, data.MapGeoPosition);
                        break;
                    default:
                        var camera = await _blProvider.GetCameraAdapterAsync(data.Object, data.DomainName);
                        OnOpenCameraRequested(camera, mode, monitorNumber: data.MonitorNumber);
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, $"Macro action {actionId} failed");
            }
        }
    }
}
