/*
 * Copies configuration from a template IP device onto a newly discovered device of the same vendor
 * and model, then writes the discovered virtual path into a video stream's folder property.
 * Execute loads both device trees and adds video streams when the template has more than the
 * target. It then fetches properties for both sides in parallel, copies values between units
 * paired by per-type matching rules, and saves the target units. Completion is signalled
 * separately: the task from RunAsync finishes only when SetResult is called, not when Execute
 * returns.
 */
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices
{
    public class InstallerCameraPropertiesCommand
    {
        public InstallerCameraPropertiesCommand(
            IIpDeviceUnitTypeDescriptor ipDeviceUnit, 
            DiscoveredIpDeviceData data, 
            IVideoSourceUnitTypeDescriptor videoSourceUnit, 
            IIpDeviceUnitTypeDescriptor template
            )
        {
            // Only the device and discovery data are null-checked; a null template just turns the
            // template copy into a no-op.
            _ipDeviceUnit = ipDeviceUnit.ArgumentNotNull(nameof(ipDeviceUnit));
            _videoSourceUnit = videoSourceUnit;
            _data = data.ArgumentNotNull(nameof(data));
            _template = template;
        }

        public Task RunAsync()
        {
            // This task is independent of Execute and completes with whatever value the first
            // SetResult call supplies.
            return _tcs.Task;
        }

        public async Task Execute()
        {
            // The template copy runs first, so the virtual path written afterwards overrides any
            // Folder value copied from the template.
            await setPropertiesFromTemplateAsync().ConfigureAwait(false);
            setVirtualPath();
        }

        public void SetResult(bool success)
        {
            // TrySetResult ignores later calls, so only the first reported outcome is kept.
            _tcs.TrySetResult(success);
        }

        private async Task setPropertiesFromTemplateAsync()
        {
            // Copying happens only when a template exists and both vendor and model match exactly.
            if (_template == null || _ipDeviceUnit.Vendor != _template.Vendor || _ipDeviceUnit.Model != _template.Model)
            {
                return;
            }
            // Children must be loaded before GetUnitsOfType is queried on either device.
            await _ipDeviceUnit.EnsureChildrenLoaded().ConfigureAwait(false);
            await _template.EnsureChildrenLoaded().ConfigureAwait(false);
            var videoChannelsTemplate = _template.GetUnitsOfType(UnitType.VideoChannel);
            var videoChannels = _ipDeviceUnit.GetUnitsOfType(UnitType.VideoChannel);
            var streamsTemplate = getVideoStreamUnits(_template);
            var streams = getVideoStreamUnits(_ipDeviceUnit);
            var microphonesTemplate = _template.GetUnitsOfType(UnitType.Microphone);
            var microphones = _ipDeviceUnit.GetUnitsOfType(UnitType.Microphone);
            var speakersTemplate = _template.GetUnitsOfType(UnitType.Speaker);
            var speakers = _ipDeviceUnit.GetUnitsOfType(UnitType.Speaker);
            var ptzTemplate = _template.GetUnitsOfType(UnitType.Telemetry);
            var ptz = _ipDeviceUnit.GetUnitsOfType(UnitType.Telemetry);
            var ioDevicesTemplate = _template.GetUnitsOfType(UnitType.IoDevice);
            var ioDevices = _ipDeviceUnit.GetUnitsOfType(UnitType.IoDevice);
            var embededStoragesTemplate = _template.GetUnitsOfType(UnitType.EmbeddedStorage);
            var embededStorages = _ipDeviceUnit.GetUnitsOfType(UnitType.EmbeddedStorage);

            // If the template has 3 streams and the device has 2, the factory creates one unit for
            // each StreamingId allowed by its enum constraint that matches some template stream's
            // StreamingId. These units are added under the video source.
            if (streamsTemplate.Count() > streams.Count())
            {
                var service = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(_ipDeviceUnit.Domain).ConfigurationService;
                var streamsFactory = await service.GetUnitFactoryAsync<IVideoStreamingUnitFactory>(UnitType.VideoStreaming, _videoSourceUnit).ConfigureAwait(false);
                var optionaliStreamings = (streamsFactory[PropertyName.StreamingId].Value?.EnumConstraint.Clone()).Items.Where(
                    item => streamsTemplate.Any(st => st.StreamingId == item.ValueInt32)).Select(s => streamsFactory.Create(s.ValueInt32)).ToList();
                try
                {
                    await service.AddUnitsAsync(optionaliStreamings, _videoSourceUnit).ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    // A failure here is logged and swallowed, so copying continues with whatever
                    // streams now exist.
                    Log.Error(exception, "");
                }
                // Re-read so that the newly added streams take part in the property copy and the
                // save.
                streams = getVideoStreamUnits(_ipDeviceUnit);
            }

            // Properties of every unit on both sides, including units nested under IO devices, are
            // fetched before any value is read or copied.
            await Task.WhenAll(
                videoChannelsTemplate.
                Concat(videoChannels).
                Concat(streamsTemplate).
                Concat(streams).
                Concat(microphonesTemplate).
                Concat(microphones).
                Concat(speakersTemplate).
                Concat(speakers).
                Concat(ptzTemplate).
                Concat(ptz).
                Concat(ioDevicesTemplate).
                Concat(ioDevices).
                Concat(embededStoragesTemplate).
                Concat(embededStorages).
                Concat(ioDevicesTemplate.SelectMany(io => io.Units)).
                Concat(ioDevices.SelectMany(io => io.Units)).
                Select(unit => unit.AcquirePropertiesAsync())).ConfigureAwait(false);

            // Channels pair by their ChannelId cast to int, streams by full DisplayId, and the
            // remaining types by DisplayId with the parent's DisplayId removed.
            copyProperties(videoChannelsTemplate, videoChannels, (t, c) => (int)t[PropertyName.ChannelId].Value.Value == (int)c[PropertyName.ChannelId].Value.Value);
            copyProperties(streamsTemplate, streams, (t, c) => t.DisplayId == c.DisplayId);
            copyProperties(microphonesTemplate, microphones, compareBySubDisplayId);
            copyProperties(speakersTemplate, speakers, compareBySubDisplayId);
            copyProperties(ptzTemplate, ptz, compareBySubDisplayId);
            copyProperties(embededStoragesTemplate, embededStorages, compareBySubDisplayId);

            // IO devices are copied at two levels: the device itself, then its child units,
            // matched again by sub display id.
            foreach (var unit in ioDevicesTemplate)
            {
                var find = ioDevices.FirstOrDefault(io => compareBySubDisplayId(unit, io));
                if (find != null)
                {
                    find.CopyPropertiesValues(unit);
                    copyProperties(unit.Units, find.Units, compareBySubDisplayId);
                }
            }

            // Only target-side units are saved; the template device is left unchanged.
            streams.
                Concat(videoChannels).
                Concat(microphones).
                Concat(speakers).
                Concat(ptz).
                Concat(ioDevices).
                Concat(embededStorages).
                Concat(ioDevices.SelectMany(io => io.Units)).
                ForEach(u => u.Save());
        }

        private IEnumerable<IVideoStreamingUnitTypeDescriptor> getVideoStreamUnits(IUnitTypeDescriptor parent)
        {
            return parent.GetUnitsOfType(UnitType.VideoChannel).SelectMany(u => u.GetUnitsOfType(UnitType.VideoStreaming)).Cast<IVideoStreamingUnitTypeDescriptor>();
        }

        private void copyProperties(
            IEnumerable<IUnitTypeDescriptor> templates,
            IEnumerable<IUnitTypeDescriptor> copies,
            global::System.Func<IUnitTypeDescriptor, IUnitTypeDescriptor, bool> predicate
            )
        {
            // Every copy that matches a template gets its values. If several templates match one
            // copy, the last template processed wins.
            templates.ForEach(t => copies.Where(c => predicate(t, c)).ForEach(s =>
            {
                s.CopyPropertiesValues(t);
            }));
        }

        private string getSubDisplayId(IUnitTypeDescriptor unit)
        {
            // For example, "7.2" under parent "7" and "9.2" under parent "9" both reduce to ".2",
            // so they pair up across devices. Replace strips every occurrence of the parent id,
            // not just a prefix.
            return unit.DisplayId.Value.Replace(unit.Parent.Value.DisplayId.Value, string.Empty);
        }

        private void setVirtualPath()
        {
            // Without a discovered virtual path, nothing here is changed or saved.
            if (_data.VirtualPath.IsNullOrEmpty())
            {
                return;
            }
            // Only the first streaming unit of the video source receives the path.
            var video = _videoSourceUnit.GetUnitsOfType(UnitType.VideoStreaming).FirstOrDefault();
            if (video == null)
            {
                return;
            }
            var optionalCataloguePath = video[PropertyName.Folder];
            // Folder is optional on the unit; when it is absent, the unit is still saved
            // unchanged.
            if (optionalCataloguePath.HasValue)
            {
                optionalCataloguePath.Value.Value = _data.VirtualPath;
            }
            video.Save();
        }

        private bool compareBySubDisplayId(IUnitTypeDescriptor template, IUnitTypeDescriptor copy)
        {
            return getSubDisplayId(template) == getSubDisplayId(copy);
        }

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<InstallerCameraPropertiesCommand>();
        private readonly DiscoveredIpDeviceData _data;
        private readonly IIpDeviceUnitTypeDescriptor _ipDeviceUnit;
        private readonly IIpDeviceUnitTypeDescriptor _template;
        private readonly IVideoSourceUnitTypeDescriptor _videoSourceUnit;

        /// <summary>
        /// Shared between RunAsync and SetResult, and created once per command so that each command
        /// reports a single outcome.
        /// </summary>
        private readonly TaskCompletionSource<bool> _tcs = new TaskCompletionSource<bool>();
    }
}
