/*
 * Builds the catalogue of joystick hotkey commands for a settings screen. It returns a fresh list
 * of top-level command groups, each holding captioned subgroups of command instances. CreateLayout
 * fetches one command builder from the service locator and asks it for each command type through
 * its generic argument. Each command is filed under a subgroup whose caption comes from the
 * localized string resources. Subgroups are attached through each group's Subtypes collection, and
 * groups are appended in a fixed order: Global, Live Video, Archive, Time Compressor, Alert
 * Resolution, and a last group captioned by the toolbar programming string. No state survives
 * between calls.
 */
using System.Collections.Generic;
using DRAREREX.Framework.Joystick.HotKeyComands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
    /// <summary>
    /// The class has no fields, so each call to CreateLayout starts from nothing and can be
    /// repeated. Each call yields new list, group and subgroup objects. Whether the command objects
    /// are shared between calls depends on the builder's GetInstance.
    /// </summary>
    public static class HotKeysSettingsCommandsLayout
    {
        /// <summary>
        /// Returns six groups in insertion order, which List&lt;T&gt; preserves: result[0] is
        /// Global and result[5] is the caption-only group. To add a command, resolve its type
        /// through ctxFactory and pass it to AddCommand on the intended subgroup. To add a group,
        /// create it, fill its Subtypes and Add it to result before the return.
        /// </summary>
        public static List<Framework.UI.Contracts.Joystick.IHotKeyUiCommandType> CreateLayout()
        {
            // Resolved once per call and reused for every command below, so all commands in one
            // layout come from the same builder. The lookup is keyed on the concrete
            // HkCommandBuilder class, so the locator must be able to supply that type whenever
            // this method runs.
            var ctxFactory = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<Framework.Joystick.HkCommandBuilder>();

            // Typed as the UI contract interface rather than the concrete HotKeyUiCommandType, so
            // callers only see the contract while this method still fills concrete groups.
            var result = new List<Framework.UI.Contracts.Joystick.IHotKeyUiCommandType>();

            //Global
            var globalGroup = new HotKeyUiCommandType(StringResources.HotKeyCommandGroup_Global);
            // The Common subgroup of Global takes 18 commands, all from GlobalCommands.Common. In
            // each line, GetInstance asks the builder for the type named in the generic argument,
            // and AddCommand stores the result in this subgroup. The order of the calls is the
            // order in which the commands are added.
            var globalCommonSubGroup = new HotKeyUiSubType(StringResources.HotKeyCommandGroupSubtype_Common);
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.LockApp>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.NavigateRight>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.NavigateLeft>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.NavigateDown>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.NavigateUp>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.SelectGlobal>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.CancelGlobal>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.DeleteGlobal>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.OpenLayoutMenu>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.ActivateLayoutPanel>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.ActivateVideoWallPanel>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.ActivateCamerasPanel>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.ActivateConfigurationPanel>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.OpenAlertPanel>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.OpenBrowserPanel>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.Digit0>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.Digit1>());
            globalCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.Digit9>());
            // The subgroup is attached only after it has been filled. The order of these
            // Subtypes.Add calls fixes the subgroup order inside Global: Common, then Layout, then
            // Map.
            globalGroup.Subtypes.Add(globalCommonSubGroup);

            // The Layout subgroup takes 20 commands. Its last one, OpenBookmarksList, is a type
            // from the GlobalCommands.Common namespace. The subgroup a command appears under is
            // therefore decided by which AddCommand call receives it, not by the namespace of its
            // type.
            var globalLayoutSubGroup = new HotKeyUiSubType(StringResources.HotKeyCommandGroupSubtype_Layout);
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.NavigateCamRight>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.NavigateCamLeft>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.NavigateCamDown>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.NavigateCamUp>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.IncreaseLayoutCell>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.DecreaseLayoutCell>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.MoveNextLayoutCommand>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.MovePrevLayoutCommand>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.SelectCameraByNumber>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.SelectNextCamera>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.SelectPrevCamera>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.ReplaceCameraByNumber>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.SelectLayoutByNumber>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.SelectLayoutById>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.SelectMonitorByNumber>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.ShowCameraOnMonitor>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.ShowLayoutOnMonitor>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.SwitchMonitorToShowSelection>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.DeleteMonitorLayout>());
            globalLayoutSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.OpenBookmarksList>());
            // Layout becomes the second subgroup of Global.
            globalGroup.Subtypes.Add(globalLayoutSubGroup);

            // The Map subgroup holds two commands, the ones that set the map to 2D and to 3D.
            var globalMapSubGroup = new HotKeyUiSubType(StringResources.HotKeyCommandGroupSubtype_Map);
            globalMapSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.MapCommands.SetMapTo2D>());
            globalMapSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.MapCommands.SetMapTo3D>());
            // Map is the third and last subgroup of Global.
            globalGroup.Subtypes.Add(globalMapSubGroup);

            // Global is added first and therefore sits at index 0 of result.
            result.Add(globalGroup);



            //Live Video
            var livGroup = new HotKeyUiCommandType(StringResources.HotKeyCommandGroup_LiveVideo);
            // The Camera subgroup of Live Video takes 8 commands. The first two come from the
            // GlobalCommands namespaces: InstantVideoExportCommand from LayoutCommands and
            // OpenBookmarkPanel from Common. The rest come from LiveVideoCommands.Camera. The same
            // Camera caption string is used again for the Archive and Alert Resolution subgroups,
            // so only the parent group tells these three apart.
            var liveVideoCamSubGroup = new HotKeyUiSubType(StringResources.HotKeyCommandGroupSubtype_Camera);
            liveVideoCamSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands.InstantVideoExportCommand>());
            liveVideoCamSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common.OpenBookmarkPanel>());
            liveVideoCamSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Camera.OpenCamMenu>());
            liveVideoCamSubGroup.AddCommand(
                ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Camera.SwitchToArchiveMode>());
            liveVideoCamSubGroup.AddCommand(
                ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Camera.OpenArchiveSearch>());
            liveVideoCamSubGroup.AddCommand(
                ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Camera.SwitchToAlertMode>());
            liveVideoCamSubGroup.AddCommand(
                ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Camera.ArmVideoChannel>());
            liveVideoCamSubGroup.AddCommand(
                ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Camera.DisarmVideoChannel>());
            // Camera is the first subgroup of Live Video.
            livGroup.Subtypes.Add(liveVideoCamSubGroup);

            // The Telemetry subgroup takes 14 commands, all from LiveVideoCommands.Telemetry. It
            // starts with discrete X and Y moves, zoom, focus and iris steps in both directions.
            // It ends with PatrolActivate, RecallPreset, AutoFocus and AutoIris.
            var livePTZSubGroup = new HotKeyUiSubType(StringResources.HotKeyCommandGroupSubtype_Telemetry);
            livePTZSubGroup.AddCommand(
                ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.DiscreteMoveXAxisRight>());
            livePTZSubGroup.AddCommand(
                ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.DiscreteMoveXAxisLeft>());
            livePTZSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.DiscreteMoveYAxisUp>());
            livePTZSubGroup.AddCommand(
                ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.DiscreteMoveYAxisDown>());
            livePTZSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.DiscreteZoomIn>());
            livePTZSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.DiscreteZoomOut>());
            livePTZSubGroup.AddCommand(
                ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.DiscreteFocusNear>());
            livePTZSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.DiscreteFocusFar>());
            livePTZSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.DiscreteIrisOpen>());
            livePTZSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.DiscreteIrisClose>());
            livePTZSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.PatrolActivate>());
            livePTZSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.RecallPreset>());
            livePTZSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.AutoFocus>());
            livePTZSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.AutoIris>());
            // Telemetry is the second and last subgroup of Live Video.
            livGroup.Subtypes.Add(livePTZSubGroup);

            // Live Video sits at index 1 of result.
            result.Add(livGroup);



            //Archive
            var archGroup = new HotKeyUiCommandType(StringResources.HotKeyCommandGroup_Archive);
            // Archive has one subgroup, captioned Camera, which holds 16 commands from
            // ArchCommands. A new archive command goes into this subgroup unless a second
            // HotKeyUiSubType is created and added to archGroup.Subtypes.
            var archVideoGroup = new HotKeyUiSubType(StringResources.HotKeyCommandGroupSubtype_Camera);
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.ChangePlayback>());
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.ShowNextFrame>());
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.ShowPreviousFrame>());
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.ShowNextFragment>());
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.ShowPreviousFragment>());
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.DecreaseVideoPlaybackSpeed>());
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.IncreaseVideoPlaybackSpeed>());
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.SwitchToTimeCompressorMode>());
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.OpenEventPanel>());
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.SelectNextTimePicker>());
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.SelectPreviuosTimePicker>());
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.IncreaseCalendarTime>());
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.DecreaseCalendarTime>());
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.IncreaseCalendarMonth>());
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.DecreaseCalendarMonth>());
            archVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands.ShowCalendar>());
            // With this call, Archive's only subgroup is in place.
            archGroup.Subtypes.Add(archVideoGroup);

            // Archive sits at index 2 of result.
            result.Add(archGroup);


            //Time Compressor
            var tcGroup = new HotKeyUiCommandType(StringResources.HotKeyCommandGroup_TimeCompressor);
            // Time Compressor reuses the Common caption already used by the first subgroup of
            // Global. It holds four commands from TimeCompressorCommands.Common: playback change,
            // increase and decrease of the objects number, and moving the objects home.
            var tcCommonSubGroup = new HotKeyUiSubType(StringResources.HotKeyCommandGroupSubtype_Common);
            tcCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.TimeCompressorCommands.Common.ChangeTimeCompressorPlayback>());
            tcCommonSubGroup.AddCommand(
                ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.TimeCompressorCommands.Common.IncreaseTimeCompressorObjectsNumber>());
            tcCommonSubGroup.AddCommand(
                ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.TimeCompressorCommands.Common.DecreaseTimeCompressorObjectsNumber>());
            tcCommonSubGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.TimeCompressorCommands.Common.MoveTimeCompressorObjectsHome>());
            // Common is the only subgroup of Time Compressor.
            tcGroup.Subtypes.Add(tcCommonSubGroup);

            // Time Compressor sits at index 3 of result.
            result.Add(tcGroup);


            //Alert Resolution
            var aresGroup = new HotKeyUiCommandType(StringResources.HotKeyCommandGroup_AlertResolution);
            // Alert Resolution's single Camera subgroup takes seven commands from AlertCommands.
            // Three set the resolution to alarm, warning or false. The other four step to the next
            // or previous frame and raise or lower the speed.
            var aresVideoGroup = new HotKeyUiSubType(StringResources.HotKeyCommandGroupSubtype_Camera);
            aresVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.AlertCommands.SetAlarmAlertResolution>());
            aresVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.AlertCommands.SetWarningAlertResolution>());
            aresVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.AlertCommands.SetFalseAlertResolution>());
            aresVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.AlertCommands.AlertResolutionMoveNextFrame>());
            aresVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.AlertCommands.AlertResolutionMovePrevFrame>());
            aresVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.AlertCommands.AlertResolutionIncreaseSpeed>());
            aresVideoGroup.AddCommand(ctxFactory.GetInstance<DRAREREX.Framework.Joystick.HotKeyComands.AlertCommands.AlertResolutionDecreaseSpeed>());
            // Camera is the only subgroup of Alert Resolution.
            aresGroup.Subtypes.Add(aresVideoGroup);

            // Alert Resolution sits at index 4 of result.
            result.Add(aresGroup);

            //Macroses
            var macrGroup = new HotKeyUiCommandType(StringResources.SystemToolbar_Programming_Caption);

            // The last group takes its caption from SystemToolbar_Programming_Caption rather than
            // from a HotKeyCommandGroup string. Nothing here adds subtypes or commands to it, so
            // its Subtypes holds only what the HotKeyUiCommandType constructor puts there. It sits
            // at index 5.
            result.Add(macrGroup);


            // The list, and the group and subgroup objects in it, are created during this call and
            // handed to the caller. Changing them does not affect the result of a later call.
            return result;
        }
    }
}
