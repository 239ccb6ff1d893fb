/*
 * Binds viewport ids to a text source and its video metadata, and turns raw text rendering results
 * into title objects for listeners. Add must register a viewport before UpdateData does anything
 * for it: UpdateData looks up the binding and parses the buffer through the collector. It then
 * converts the common format, caches the title in a static per access point and mode map and
 * raises TextEventSourceDataChanged. RemoveOldSourceBindings and GetAbsentTextSourcesFrom compare
 * the bound sources with a new set, so a caller can drop stale bindings and add missing ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.Collections;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.Model
{
    using BusinessLayer.Contracts.MonitorContainer;

    internal class TextEventSourceData : IDisposable
    {
        /// <summary>
        /// One collector serves every UpdateData call; its Object is read right after Update within
        /// the same call.
        /// </summary>
        private readonly ISimpleDataCollector<TextObject> _collector;
        /// <summary>
        /// Keyed by viewport id, so each viewport holds at most one binding, while one source may
        /// be bound to several viewports.
        /// </summary>
        private readonly IDictionary<int, (ITextSource, IVideoMetadata)> _bindingToTextSourceDataTuples = new Dictionary<int, (ITextSource, IVideoMetadata)>();
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<TextEventSourceData>();
        /// <summary>
        /// Static, so the last title per access point and mode is shared by all instances and
        /// survives Dispose; live and non-live titles for one access point are kept apart.
        /// </summary>
        private static readonly IDictionary<(string accessPoint, bool isLiveMode), TitleObject> _savedTitleObjects = new Dictionary<(string, bool), TitleObject>();

        public TextEventSourceData()
        {
            _collector = AppDataCollectorFactory.CreateTextCollector();
        }

        internal void Add(ITextSource textSource, IVideoMetadata metadata)
        {
            // The first binding for a viewport wins; a later Add with the same viewport id is
            // ignored rather than replacing it.
            if (!_bindingToTextSourceDataTuples.ContainsKey(metadata.ViewportId))
                _bindingToTextSourceDataTuples.Add(metadata.ViewportId, (textSource, metadata));
        }

        /// <summary>
        /// Yields a source once per viewport it is bound to, so duplicates are possible.
        /// </summary>
        private IEnumerable<ITextSource> textSources => _bindingToTextSourceDataTuples.Values.Select(o => o.Item1);

        internal event EventHandler<TextEventSourceDataChangedEventArgs> TextEventSourceDataChanged;

        internal void UpdateData(STextRenderingResults appData, DateTime beginTime, DateTime endTime, bool isLiveMode)
        {
            try
            {
                // Results for a viewport with no binding are dropped without logging or raising
                // the event.
                if (_bindingToTextSourceDataTuples.TryGetValue(appData.Viewport, out var textSourceDataTuple))
                {
                    _collector.Update(appData.DataPtr, appData.Length);

                    Log.Trace($"Title begin {beginTime:yyyy-MM-dd HH-mm-ss.fff} end {endTime:yyyy-MM-dd HH-mm-ss.fff} ");
                    if (_collector.Object.Fragments.IsNullOrEmpty())
                    {
                        Log.Trace("Title is empty");
                    }
                    else
                    {
                        _collector.Object.Fragments.ForEach(x => Log.Trace("Title        >" + x.Text));
                    }

                    var accessPoint = textSourceDataTuple.Item1.AccessPoint;
                    var textFormat = getTitleTextFormat(_collector.Object.CommonFormat);
                    // Null fragments become an empty array, so the title is never built with a
                    // null fragment array.
                    var sample = new TitleObject(accessPoint, beginTime, endTime, _collector.Object.Fragments?.ToArray() ?? new TextBlock[0], textFormat);
                    // Cached before the event is raised, so a handler calling LastTitleObject
                    // already sees this sample.
                    _savedTitleObjects[(accessPoint, isLiveMode)] = sample;
                    onNextTitleObject(sample);
                }
            }
            catch (Exception exception)
            {
                // Exceptions from parsing, format conversion and event handlers all end here; if a
                // handler threw, the cache already holds the new sample.
                Guard.LogAndFailWithTimeout($"[TextEventSourceData]: Error occurs while collecting text event data for NGP viewport. Source:{exception.Source}, message:{exception.Message}");
            }
        }

        /// <summary>
        /// Copies the position into a RectangleF, pairs font with color, and maps each keyword
        /// field by field; a null keyword list becomes an empty array.
        /// </summary>
        private static TitleTextFormat getTitleTextFormat(TextFormat textFormat)
        {
            return new TitleTextFormat
            {
                Area = new global::System.Drawing.RectangleF(textFormat.Position.X, textFormat.Position.Y, textFormat.Position.Width, textFormat.Position.Height),
                Opacity = textFormat.Opacity,
                Font = new Norvivio.Bl.Primitive.Font(textFormat.Font, textFormat.Color),
                KeyWords = textFormat.KeyWords?.Select(kw => new Norvivio.Bl.Primitive.KeyWords.Types.KeyWord
                {
                    Text = kw.Text,
                    IsForFullString = kw.IsForFullString,
                    Color = new Norvivio.Bl.Primitive.Color(kw.Color),
                    ColorBackground = new Norvivio.Bl.Primitive.Color(kw.ColorBackground),
                    ColorBackgroundEnabled = kw.ColorBackgroundEnabled,
                    IsCaseSensitive = kw.IsCaseSensitive
                }).ToArray() ?? new Norvivio.Bl.Primitive.KeyWords.Types.KeyWord[0]
            };
        }
        private void onNextTitleObject(TitleObject sample)
        {
            CallHelper.Call(TextEventSourceDataChanged, this, new TextEventSourceDataChangedEventArgs(sample));
        }

        /// <summary>
        /// Returns null when nothing is cached for the pair; the first argument is matched against
        /// the access point strings stored by UpdateData.
        /// </summary>
        public TitleObject LastTitleObject(string textSource, bool isLiveMode)
        {
            _savedTitleObjects.TryGetValue((textSource, isLiveMode), out var titleObject);
            return titleObject;
        }

        public IEnumerable<int> GetMetadataViewports()
        {
            // One id per binding, in dictionary order.
            return _bindingToTextSourceDataTuples.Values.Select(v => v.Item2.ViewportId);
        }

        private bool removeSourceBinding(ITextSource textSource, out IVideoMetadata metadata)
        {
            // Takes the first binding that holds this source; metadata is null when none is left,
            // so the null branch below reports that nothing was removed.
            metadata = _bindingToTextSourceDataTuples
                .Where(o => o.Value.Item1 == textSource)
                .Select(o => o.Value.Item2)
                .FirstOrDefault();
            if (metadata != null)
            {
                _bindingToTextSourceDataTuples.Remove(metadata.ViewportId);
                return true;
            }

            return false;
        }

        internal IEnumerable<IVideoMetadata> RemoveOldSourceBindings(IEnumerable<ITextSource> newTextSources)
        {
            var result = new List<IVideoMetadata>();
            var outdatedSources = textSources.GetDifference(newTextSources);
            foreach (var textSource in outdatedSources)
            {
                // Repeats until no binding of this source remains, so a source bound to three
                // viewports adds three metadata entries to the result.
                while (removeSourceBinding(textSource, out var metadata))
                    result.Add(metadata);
            }

            return result;
        }

        internal IEnumerable<ITextSource> GetAbsentTextSourcesFrom(IEnumerable<ITextSource> newTextSources)
        {
            // The argument order is reversed compared with RemoveOldSourceBindings.
            return newTextSources.GetDifference(textSources);
        }

        public void Dispose()
        {
            // Only this instance's bindings are cleared; the static title cache and event
            // subscribers are left as they are.
            _bindingToTextSourceDataTuples.Clear();
        }
    }
}
