/*
 * Tracks one counter's live state. The constructor subscribes to counter events for the counter's
 * Guid through the root's notification service. stateChanged calls update on start, increase and
 * decrease events and reset on any other reason. update queries the counter state and, when Tags
 * is non-empty, the per-group states; on completion it stores Name and Count, rebuilds the group
 * counts and raises Updated. updateGroups may start a background lookup that posts a group's
 * caption and images back through CallHelper.AsyncInvoke.
 */
using Norvivio.Bl.Events;
using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Contracts;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Impl;
using garvito.ngp.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility
{
    public class CounterInfo : IDisposable
    {
        public TagDescription[] Tags { get; private set; } = new TagDescription[0];
        public List<ValuesGroup> Groups { get; private set; } = new List<ValuesGroup>();
        public event EventHandler Updated;

        /// <summary>
        /// -1 means no tag index is in use, and updateGroups checks for it.
        /// </summary>
        int _listTagIndex = -1;
        int _linkTagIndex = -1;
        CounterConfig _counter;
        IDisposable _event;
        string[] _lists;
        IOnlineSearcher _listSearcher;
        private static bool withLink(object condition)
            => (condition as RecognitionMacroCondition)?.Type is RecognitionMacroCondition.Types.DetectionType.DtFace or RecognitionMacroCondition.Types.DetectionType.DtPlate;
        public CounterInfo(CounterConfig counter)
        {
            _counter = counter;

            var root = counter.Domain.GetRoot();
            // Without a root there is no subscription, so Dispose has nothing to release.
            if (root != null)
            {
                _event = root.NotificationService.CounterEvent
                    .Connect(new[] { counter.Guid }, false)
                    .Subscribe(stateChanged);
            }

            Task.Factory.StartNew(reset);
        }

        public int Count { get; private set; }
        public string Name { get; private set; }
        public bool IsLocationDetector { get; private set; }
        public bool IncorrectValue { get; private set; }
        public bool HasImages { get; private set; }

        public void Dispose()
        {
            _event?.Dispose();
        }

        private void reset()
        {
            IsLocationDetector = false;
            IncorrectValue = false;
        }

        public void update()
        {
            try
            {
                // With no tags the group query is skipped and groups stays null, so only the total
                // count is awaited.
                var tags = Tags.Select(tag => tag.Tag).ToArray();
                var root = _counter.Domain.GetRoot();
                if (root != null)
                {
                    var counter = root.DomainService.GetCounterState(_counter.Guid);
                    var groups = tags.Any() ? root.DomainService
                        .GetCounterGroupState(_counter.Guid, tags) : null;

                    (groups != null ? Task.WhenAll(counter, groups) : counter)
                        .Continue(() =>
                    {
                        Name = _counter.Name;
                        Count = (int)counter.Result.State.Count;
                        if (groups != null)
                        {
                            // Counts are zeroed first, so groups missing from this answer show 0
                            // instead of an old value. getGroup creates a group for any new value
                            // combination.
                            Groups.ForEach(g => g.Count = 0);
                            groups.Result.GroupStates.ForEach(g =>
                            {
                                getGroup(g.TagValues.Tags.ToArray()).Count = (int)g.State.Count;
                            });

                            updateGroups();
                        }

                        Updated?.Invoke(this, EventArgs.Empty);
                    }, true);
                }
            }
            catch (Exception) { }
        }

        private void updateGroups()
        {
            // g2 minus g1 sorts larger counts first, so counts 1, 5, 3 become 5, 3, 1.
            Groups.Sort((g1, g2) => g2.Count - g1.Count);
            Groups.ForEach(group =>
            {
                // For a location detector, any group count other than 0 or 1 is flagged. With |=
                // these flags only ever turn on here; reset clears the counter's flag but not the
                // groups'.
                group.IncorrectValue |= IsLocationDetector && (group.Count != 0) && (group.Count != 1);
                IncorrectValue |= group.IncorrectValue;
                // The caption is built the first time a group has a positive count and is kept
                // afterwards.
                if (string.IsNullOrEmpty(group.Caption) && (group.Count > 0))
                {
                    group.Caption = localize(group.Values);
                    if (_linkTagIndex != -1)
                    {
                        var linkId = group.Values[_linkTagIndex];
                        // A list tag index picks the single list id from the group's own values;
                        // otherwise every id in _lists is tried.
                        var lists = (_listTagIndex != -1) ? new[] { group.Values[_listTagIndex] } : _lists;
                        // The lookup runs on a worker thread, and updateGroupData changes the
                        // group only inside CallHelper.AsyncInvoke.
                        Task.Run(() => updateGroupData(group, linkId, lists));
                    }
                }
            });
        }

        private void updateGroupData(ValuesGroup group, string linkId, string[] lists)
        {
            // linkId and every list id must be GUID strings, otherwise the Guid constructor throws
            // FormatException.
            var listGuid = new Guid(linkId);
            // The face branch stops at the first list that yields a face. Plate matches do not
            // stop the loop, so a later list can overwrite the caption.
            foreach (var id in lists.Select(id => new Guid(id)))
            {
                if (_listSearcher is IFaceSearcher faceSearcher)
                {
                    var face = faceSearcher.GetListedFace(listGuid);
                    if (face != null)
                    {
                        global::System.Drawing.Bitmap image = null;
                        global::System.Drawing.Bitmap preview = null;
                        var data = faceSearcher.GetListedImage(id, listGuid);
                        if (data != null && (data.Length > 0))
                        {
                            using (var stream = new global::System.IO.MemoryStream(data))
                            {
                                preview = image = global::System.Drawing.Image.FromStream(stream) as global::System.Drawing.Bitmap;
                                // Images taller than 64 pixels get a separate preview zoomed into
                                // a 64 by 64 box. Smaller images use one bitmap for both image and
                                // preview.
                                if (image.Height > 64)
                                {
                                    var size = Layouts.LayoutUtils.CalculateImageRectangle(new global::System.Drawing.Rectangle(global::System.Drawing.Point.Empty, new global::System.Drawing.Size(64, 64)), image.Size,
                                        DRAREREX.Framework.UI.Contracts.LayoutManager.ImageLayoutType.Zoom, true).Size;
                                    preview = new global::System.Drawing.Bitmap(image, size);
                                }
                            }
                        }
                        CallHelper.AsyncInvoke(() =>
                        {
                            group.Caption = face.FullName;
                            group.Image = image;
                            group.Preview = preview;
                            Updated?.Invoke(this, EventArgs.Empty);
                        });
                        break;
                    }
                }
                if (_listSearcher is ILPRSearcher lprSearcher)
                {
                    var plate = lprSearcher.GetListedPlate(listGuid);
                    if (plate != null)
                    {
                        CallHelper.AsyncInvoke(() =>
                        {
                            group.Caption = plate;
                            Updated?.Invoke(this, EventArgs.Empty);
                        });
                    }
                }
            }
        }

        private string localize(string[] tagValues)
        {
            // A value that parses as an integer inside the matching tag's ValuesNames is replaced
            // by that name. With Tags[0].ValuesNames {No, Yes}, values {1, x} give "Yes, x".
            return string.Join(", ", tagValues
                .Select((tagValue, index) => {
                    if (index < Tags.Length)
                    {
                        var values = Tags[index].ValuesNames;
                        if (values.Any())
                        {
                            if (int.TryParse(tagValue, out int valueIndex) && (valueIndex < values.Length))
                            {
                                return values[valueIndex];
                            }
                        }
                    }

                    return tagValue;
                }));
        }

        private ValuesGroup getGroup(string[] values)
        {
            // Groups match on the whole value sequence in order, so {a, b} and {b, a} are
            // different groups.
            var group = Groups.FirstOrDefault(g => g.Values.SequenceEqual(values));
            if (group == null)
            {
                group = new ValuesGroup { Values = values };
                Groups.Add(group);
            }
            return group;
        }

        private void stateChanged(CounterEvent e)
        {
            // Start, increase and decrease refresh the counts. Any other reason only clears
            // IsLocationDetector and IncorrectValue.
            if (e.Reason != CounterEvent.Types.EReason.ErStart &&
                e.Reason != CounterEvent.Types.EReason.ErIncrease && e.Reason != CounterEvent.Types.EReason.ErDecrease)
            {
                reset();
            }
            else
            {
                update();
            }
        }
    }
}
