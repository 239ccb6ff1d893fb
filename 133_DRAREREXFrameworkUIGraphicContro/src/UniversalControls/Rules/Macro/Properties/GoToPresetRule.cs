/*
 * Provides the two linked editors of a go-to-preset rule: a telemetry picker and a preset combo
 * whose items depend on it. A preset value is stored as the telemetry access point and the preset
 * position joined by a colon. Once SetPresetView links the two, each fill or modification change
 * of the telemetry picker queries the telemetry service for the presets of that access point. It
 * then rebuilds the preset list and keeps the old choice only if it still exists.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Views;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.OEM;
using System.Threading.Tasks;
using Norvivio.Bl.Ptz;
using static Norvivio.Bl.Ptz.TelemetryService;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.Framework.UI.Controls.Properties;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro.Properties
{
    public class PresetPropertyView : ComboPropertyView<string>
    {
        /// <summary>
        /// The empty string serves both as the placeholder item and as the invalid value.
        /// </summary>
        internal const string EMPTY_PRESET = "";

        public PresetPropertyView()
        {
            Caption = StringResources.AutomaticRule_GoToPreset_PresetNumberFieldName;
        }

        protected override bool IsThisValid => Value != EMPTY_PRESET;

        private const string SEPARATOR = ":";

        public static string GetPresetValue(string telemetryAccessPoint,
            int position)
        {
            return $"{telemetryAccessPoint}{SEPARATOR}{position}";
        }

        /// <summary>
        /// Reads the position from the last colon-separated segment, so colons inside the access
        /// point do not matter. Example: "ap:2:7" gives 7, and an empty value gives 0.
        /// </summary>
        public int GetPresetPosition()
        {
            return Value == EMPTY_PRESET
                       ? 0
                       : int.Parse(Value.SplitBySeparator(SEPARATOR).Last());
        }
    }

    public class TelemetryPropertyView : ComponentPropertyView
    {
        private IRootContainer? _root;

        public TelemetryPropertyView()
        {
            Caption = StringResources.AutomaticRule_GoToPreset_TelemetryNameFieldName;
        }

        public PresetPropertyView PresetView
        {
            get;
            private set;
        }

        /// <summary>
        /// Must be called before the preset list can be bound. Until both the root and the preset
        /// view are set, binding returns without doing anything.
        /// </summary>
        public void SetPresetView(IRootContainer root, 
            PresetPropertyView presetView)
        {
            PresetView = presetView;
            _root = root;
        }

        protected override async Task FillControls()
        {
            await base.FillControls();

            await bindPresetsAsync();
        }

        /// <summary>
        /// Rebinds on each change of modification state as well as on fill, so the preset list
        /// follows the selected telemetry.
        /// </summary>
        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();

            await bindPresetsAsync();
        }

        private async Task bindPresetsAsync()
        {
            if (PresetView is null 
                || _root is null)
                return; 

            await PresetView.EnableNotAllowEmptyValueAsync(
                async () =>
                {
                    // The empty preset is the first item, so the list is never empty even when the
                    // request fails.
                    var items = new List<ItemDescription>
                                {
                                    new ItemDescription(
                                        PresetPropertyView.EMPTY_PRESET,
                                        PresetPropertyView.EMPTY_PRESET)
                                };

                    if (!Value.IsNullOrEmpty())
                    {
                        try
                        {
                            var client = new TelemetryServiceClient(_root.Connection.CallInvoker);
                            var request = new GetPresetsInfoRequest
                                          {
                                              AccessPoint = Value
                                          };

                            // The request gets a deadline from the deadline service for a Get
                            // operation. Any failure is logged and leaves only the empty item in
                            // the list.
                            var response = await client.GetPresetsInfoAsync(
                                               request,
                                               null,
                                               _root.DeadlineService.Deadline(client, EServiceOpertions.Get))
                                           .ResponseAsync;

                            // Presets are listed by ascending position. Each shows its label as
                            // text and carries the combined access-point-and-position string as
                            // data.
                            items.AddRange(response.PresetInfo
                                                   .OrderBy(p => p.Position)
                                                   .Select(
                                                       p => new ItemDescription(
                                                           p.Label,
                                                           PresetPropertyView.GetPresetValue(
                                                               Value,
                                                               p.Position))));
                        }
                        catch (Exception e)
                        {
                            Log.Error(e, $"GetPresets for telemetry {Value}");
                        }
                    }

                    var oldValue = PresetView.Value;
                    PresetView.SetItems(items);
                    
                    // A selection that no longer matches any item is reset to the empty preset.
                    // Any change of selection marks the preset view as modified.
                    if (!items.Any(
                            item => Equals(
                                item.Data,
                                oldValue)))
                    {
                        PresetView.Value = PresetPropertyView.EMPTY_PRESET;
                    }

                    if (!Equals(
                            PresetView.Value,
                            oldValue))
                    {
                        PresetView.IsModified = true;
                    }
                });
        }
    }
}
