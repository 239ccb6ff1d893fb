/*
 * Builds the archive-search panel for an EventFilterParameter: an event category combo, a check
 * tree of event initiators and a comment box. It writes those choices both into the parameter and
 * into the source's filter initiator list. FillControls rebuilds the tree from the source's
 * cameras, fetching face and LPR recognition lists asynchronously, then re-checks items from the
 * saved parameter and pushes the result into the filter. Edits to the category, checkboxes or
 * comment call RefillData, and FillData reads the checked items back as a scope mask plus
 * InitiatorDescriptors. Every tree item carries a Data object: an EventFilter, a DetectorSearcher,
 * a Pair<SearcherType, Guid?> or an IRay. tryCreateInitiatorDescriptor turns that Data into a
 * descriptor both when saving and when restoring, so descriptor equality decides which items come
 * back checked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Realtimerecognizer;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.MomentQuest.Model.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption(nameof(StringResources.ArchivePanel_EventFilter))]
    public class EventPropertyView : ArchiveSearchPropertyView<EventFilterParameter>
    {
        /// <summary>
        /// Used only to produce the display names of ray items in FillControls.
        /// </summary>
        private readonly IObjectNamingService _namingService = ServiceLocator.GetInstanceOrDefault<IObjectNamingService>();
        private readonly CheckTreeComboBox _initiatorsComboBox;
        private readonly ComboBox _eventFilterComboBox = new ComboBox();
        private readonly Label _commentLabel = new Label();
        private readonly TextBox _commentTextBox = new TextBox(true, true);

        public EventPropertyView()
        {
            // The tree combo is given getSelectedInitiators as a delegate. It starts disabled and
            // is enabled by itemSelected once a category other than StartRecord is chosen.
            _initiatorsComboBox = new CheckTreeComboBox(
                null,
                getSelectedInitiators)
            {
                IsEnabled = false
            };

            var layout = new BoxLayout();
            layout.Items.Add(new Label { Text = StringResources.SystemJournal_Label_Severity });
            // Each category item carries its EventFilter value as Data; itemSelected, FillControls
            // and FillData all cast SelectedData or item Data back to EventFilter.
            _eventFilterComboBox.CreateItems(
                new ItemDescription(StringResources.EventsFilterDialog_StartRecords, EventFilter.StartRecord, string.Empty),
                new ItemDescription(StringResources.EventsFilterDialog_DetectorEvents, EventFilter.DetectorEvents, string.Empty),
                new ItemDescription(StringResources.EventsFilterDialog_Alerts, EventFilter.Alerts, string.Empty),
                new ItemDescription(StringResources.EventsFilterDialog_Alarm, EventFilter.Alarm, string.Empty),
                new ItemDescription(StringResources.EventsFilterDialog_Warning, EventFilter.Warning, string.Empty),
                new ItemDescription(StringResources.EventsFilterDialog_False, EventFilter.False, string.Empty),
                new ItemDescription(StringResources.EventsFilterDialog_Unclassified, EventFilter.Unclassified, string.Empty));
            _eventFilterComboBox.Margin = _valuePadding;
            _eventFilterComboBox.ReadOnly = true;
            _eventFilterComboBox.NeedSelection = true;
            // With NeedSelection set, the combo starts on the item GetNextItem returns, so a
            // category is selected before any parameter is loaded.
            _eventFilterComboBox.Items.Selected = _eventFilterComboBox.Items.GetNextItem();
            _eventFilterComboBox.ItemSelected += itemSelected;
            layout.Items.Add(_eventFilterComboBox);

            layout.Items.Add(new Label { Text = StringResources.EventsFilterDialog_Initiators });
            _initiatorsComboBox.ReadOnly = true;
            _initiatorsComboBox.NeedSelection = false;
            _initiatorsComboBox.Margin = _valuePadding;
            _initiatorsComboBox.Items.MultiSelect = true;
            // Only the sender is passed on, because onInitiatorCheckedChanged needs the
            // CheckTreeItem that changed and nothing from the event arguments.
            _initiatorsComboBox.ItemButtonCheckedChanged += (o, _) => onInitiatorCheckedChanged(o);
            layout.Items.Add(_initiatorsComboBox);

            _commentLabel.Text = StringResources.Global_Comment;
            // The comment row starts hidden and only itemSelected makes it visible, for categories
            // that keep a comment.
            _commentLabel.IsVisible = _commentTextBox.IsVisible = false;
            _commentTextBox.Margin = _valuePadding;

            layout.Items.Add(_commentLabel);
            layout.Items.Add(_commentTextBox);
            // Every text change refills the parameter, so Parameter.Comment follows the box
            // keystroke by keystroke.
            _commentTextBox.TextChanged += (_, __) => RefillData();

            Layout = layout;
        }

        /// <summary>
        /// Hides the comment row first, so a category that does not allow a comment leaves it
        /// hidden. For example, StartRecord disables the initiator tree and keeps the comment
        /// hidden, while Alarm enables the tree and shows it. A selection whose Data is not an
        /// EventFilter disables the tree. RefillData runs before RefillControls so the parameter
        /// already holds the new category when the controls are refilled; the tree layout depends
        /// on Parameter.EventType.
        /// </summary>
        private void itemSelected(object o, EventArgs e)
        {
            _commentTextBox.IsVisible = _commentLabel.IsVisible = false;

            if (_eventFilterComboBox.SelectedData is EventFilter eventFilter)
            {
                _initiatorsComboBox.IsEnabled = eventFilter != EventFilter.StartRecord;
                // Комментарий оставляем тольк для тревоги\предупреждения\ложной тревоги
                _commentTextBox.IsVisible =  _commentLabel.IsVisible = eventFilter.In(
                    EventFilter.Alerts, EventFilter.Alarm, EventFilter.Warning, EventFilter.False);
            }
            else
            {
                _initiatorsComboBox.IsEnabled = false;
            }

            RefillData();            
            RefillControls();
        }

        /// <summary>
        /// Without a channel no tree is built; the current selection is still pushed into the
        /// filter. The tree is rebuilt in full, then restored from the parameter, and only then is
        /// the category and comment shown and the filter filled. Restoring searches the rebuilt
        /// tree, so it must come after the build.
        /// </summary>
        protected override async global::System.Threading.Tasks.Task FillControls()
        {
            if (Source?.Channel == null)
            {
                fillFilter();
                return;
            }

            // --- базовые пункты: Все инициаторы + Оператор
            var top = createCheckableItem(StringResources.EventsFilterDialog_AllInitiators, EventFilter.Initiators);
            // The Operator item appears under the "All initiators" root for every category except
            // DetectorEvents.
            if (Parameter.EventType != EventFilter.DetectorEvents)
            {
                top.Items.Add(createCheckableItem(StringResources.EventsFilterDialog_InitiatedByOperator, EventFilter.InitiatedByOperator));
            }

            var items = new List<TreeItemDescription>();

            // --- детекторы
            var channelCamera = Source.Channel.Camera;
            // Collects, across all cameras of the source, only detectors that have at least one
            // occasional event, so detectors with no events never get a node.
            var detectors = Source.Cameras
                .SelectMany(c => c.Camera.NblDetectors.Where(d => d.GetOccasionalEvents().Any()))
                .ToArray();

            // Groups by TypeName, falling back to Type when TypeName is empty. Each group becomes
            // one top-level node labelled with that key and carrying a DetectorType searcher for
            // the first member's Type.
            detectors.GroupBy(d => d.TypeName.IsNullOrEmpty()
            ? d.Type
            : d.TypeName).ForEach(detectorGroup => {
                var detectorForType = detectorGroup.First();
                var detectorTypeName = detectorForType.TypeName.IsNullOrEmpty() ? detectorForType.Type : detectorForType.TypeName;
                var searcher = new DetectorSearcher { SearcherType = SearcherType.DetectorType, DetectorType = detectorForType.Type };
                // The event list comes from the first detector of the group. It is sorted by name
                // and reused for every detector under this node.
                var detectorEvents = detectorForType
                    .GetOccasionalEvents()
                    .OrderBy(e => e.Name)
                    .ToArray();
                var detectorTypeItem = createCheckableItem(detectorTypeName, searcher);
                items.Add(detectorTypeItem);

                // Detectors listed under this node are found again from the full array by matching
                // the first member's Type, not by the grouping key.
                var detectorsOfType = detectors.Where(detector => detector.Type == detectorForType.Type).ToList();
                // With two or more detectors of the same Type, each gets its own sub-node ordered
                // by DisplayName. Its event children carry the detector and an empty DetectorType.
                // With a single detector, only the type-level events below are added.
                if (detectorsOfType.Count > 1)
                {
                    // Сгруппируем по детектору, если их больше одного с одинаковым типом.
                    detectorsOfType.OrderBy(detector => detector.DisplayName).ForEach(
                        detector =>
                        {
                            var detectorSearcher = new DetectorSearcher
                                                        {
                                                            SearcherType = SearcherType.Detector,
                                                            Detector = detector
                                                        };

                            var detectorTypeItemForSpecificDetector = createCheckableItem(detector.DisplayName, detectorSearcher);
                            addDetectorEvents(detectorTypeItemForSpecificDetector, detectorEvents, string.Empty, detector);
                            detectorTypeItem.Items.Add(detectorTypeItemForSpecificDetector);
                        });
                }

                // Events directly under the type node carry the Type and no detector, which makes
                // addDetectorEvents mark them DetectorTypeEventInfo.
                addDetectorEvents(detectorTypeItem, detectorEvents, detectorForType.Type);
            });

            // --- распознавание лиц (SearcherType=2)
            if (detectors.Any(d => d.IsFaceDetectorWithRealtimeRecognition()))
            {
                // Face lists are requested from the recognizer service of the channel camera's
                // root for that camera's node name. This is done only when some detector supports
                // realtime face recognition.
                var faceLists = await channelCamera.Root.RecognizerService
                    .GetListsAsync(channelCamera.NodeName, EListType.EltFace);

                var faceSearcherName = StringResources.Realtimerecognizer_EltFace_DefaultDisplayName;
                // The root Pair has a null list id and stands for the whole face searcher. Each
                // list child carries the Guid parsed from the list's Id. The "not listed" child
                // uses Guid.Empty and is added only when at least one list exists.
                var faceRoot = createCheckableItem(faceSearcherName,
                    new Pair<SearcherType, Guid?>(SearcherType.Face, null));
                items.Add(faceRoot);

                faceRoot.Items.AddRange(
                    faceLists.OrderBy(o => o.Name)
                        .Select(list => createCheckableItem($"{faceSearcherName} {StringResources.RealtimeRecognizerEventFilter_ListFormat(list.Name)}",
                            new Pair<SearcherType, Guid?>(
                                SearcherType.Face,
                                Guid.Parse(list.Id)))));

                if (faceLists.Any())
                {
                    faceRoot.Items.Add(createCheckableItem($"{faceSearcherName} {StringResources.NonListed}",
                        new Pair<SearcherType, Guid?>(
                            SearcherType.Face,
                            Guid.Empty)));
                }
            }

            // --- LPR (SearcherType=1)
            if (detectors.Any(d => d.IsLPRDetectorWithRealtimeRecognition()))
            {
                // Same shape as the face branch: a null id for the whole LPR searcher, a parsed
                // Guid per list, and Guid.Empty for "not listed" when any list exists.
                var lprLists = await channelCamera.Root.RecognizerService.GetListsAsync(channelCamera.NodeName, EListType.EltLpr);

                var lprSearcherName = StringResources.Realtimerecognizer_EltLpr_DefaultDisplayName;
                var lprRoot = createCheckableItem(lprSearcherName,
                    new Pair<SearcherType, Guid?>(SearcherType.LPR, null));
                items.Add(lprRoot);

                lprRoot.Items.AddRange(
                    lprLists.OrderBy(o => o.Name)
                        .Select(list => createCheckableItem($"{lprSearcherName} {StringResources.RealtimeRecognizerEventFilter_ListFormat(list.Name)}",
                            new Pair<SearcherType, Guid?>(
                                SearcherType.LPR,
                                Guid.Parse(list.Id)))));

                if (lprLists.Any())
                {
                    lprRoot.Items.Add(createCheckableItem($"{lprSearcherName} {StringResources.NonListed}",
                        new Pair<SearcherType, Guid?>(
                            SearcherType.LPR,
                            Guid.Empty)));
                }
            }

            // --- Raynodes
            var rays = Source.Cameras.SelectMany(camera => camera.Equipment.Rays).ToArray();
            // Rays from the equipment of all source cameras go under one root carrying
            // EventFilter.InitiatedBySensor. Each child carries its IRay as Data, which
            // tryCreateInitiatorDescriptor maps to a ray descriptor.
            if (rays.Any())
            {
                var rayRoot = createCheckableItem(StringResources.EventsFilterDialog_Ray, EventFilter.InitiatedBySensor);
                items.Add(rayRoot);
                rayRoot.Items.AddRange(rays.Select(ray => createCheckableItem(_namingService.GetDisplayName(ray), ray)));
            }

            // --- финализация: добавляем все пункты в комбо
            top.Items.AddRange(items.OrderBy(item => item.Text));
            // The detector, face, LPR and ray nodes are sorted by text under the single "All
            // initiators" root. That root replaces whatever the combo held before.
            _initiatorsComboBox.Items.Clear();
            _initiatorsComboBox.Items.Add(top);

            restoreCheckedItemsFromParameter();

            // Picks the category equal to Parameter.EventType. If none matches, it falls back to
            // the item GetNextItem returns.
            _eventFilterComboBox.Selected = _eventFilterComboBox.Items.FirstOrDefault(item => (EventFilter)item.Data == Parameter.EventType) ?? _eventFilterComboBox.Items.GetNextItem();
            _commentTextBox.Text = Parameter.Comment;

            fillFilter();
        }

        /// <summary>
        /// With zero or one event no event children are added, so a single-event detector is
        /// selected by its own node. The searcher type depends on whether a detector is given. For
        /// example, a type node with three events and no detector gets three DetectorTypeEventInfo
        /// children, while a per-detector node gets DetectorEventInfo children.
        /// </summary>
        private void addDetectorEvents(TreeItemDescription parent, IReadOnlyCollection<DetectorEventInfo> events, string detectorType, Detector detector = null)
        {
            if (events.Count <= 1)
            {
                return;
            }

            parent.Items.AddRange(events.Select(ev =>
                createCheckableItem(ev.Name,
                    new DetectorSearcher
                    {
                        SearcherType = detector is null ? SearcherType.DetectorTypeEventInfo : SearcherType.DetectorEventInfo,
                        DetectorType = detectorType,
                        Detector = detector,
                        Event = ev
                    })));
        }

        /// <summary>
        /// Every node in the initiator tree, roots included, is made checkable.
        /// </summary>
        private TreeItemDescription createCheckableItem(string text, object data)
        {
            return new TreeItemDescription(text, data)
            {
                Checkable = true
            };
        }

        /// <summary>
        /// Changes raised while the combo is updating are ignored, as are senders that are not
        /// CheckTreeItems. After the combo updates the changed item, its ancestors' states are
        /// recomputed before the parameter is refilled.
        /// </summary>
        private void onInitiatorCheckedChanged(object sender)
        {
            if (_initiatorsComboBox.IsUpdating)
            {
                return;
            }

            if (!(sender is CheckTreeItem changedItem))
            {
                return;
            }

            _initiatorsComboBox.UpdateCheckedState(new[] { changedItem }, false);
            syncItemsCheckedState(new[] { changedItem });

            RefillData();
        }

        /// <summary>
        /// Выставляет состояние родительского элемента в зависимости от состояния дочерних.
        /// Если все дочерние дочекбоксы выставлены, то и родительский выставляется.
        /// Если дочерние только частично выставлены, то родительский должен отобразиться как частично выбранный.
        /// </summary>
        /// <param name="item"></param>
        private static void syncParentCheckedState(CheckTreeItem item)
        {
            // Walks every ancestor up to the root. A parent with no checkbox children ends up
            // unchecked and not indeterminate. A checked grandchild under an unchecked child still
            // makes the parent indeterminate, through hasCheckedDescendant.
            var parent = item.ParentItem as CheckTreeItem;
            while (parent != null)
            {
                var items = parent.Items.OfType<CheckTreeItem>()
                    .Where(child => child.IsCheckboxAllowed)
                    .ToArray();
                var allItemsChecked = items.Any() && items.All(child => child.IsChecked);
                parent.IsChecked = allItemsChecked;
                parent.IsCheckedIndeterminate = !allItemsChecked && items.Any(child => child.IsChecked || hasCheckedDescendant(child));

                parent = parent.ParentItem as CheckTreeItem;
            }
        }

        /// <summary>
        /// Looks at the whole subtree under the item, excluding the item itself, and counts only
        /// checkbox-enabled nodes.
        /// </summary>
        private static bool hasCheckedDescendant(CheckTreeItem item)
        {
            return item.AllItems()
                .OfType<CheckTreeItem>()
                .Where(child => child != item && child.IsCheckboxAllowed)
                .Any(child => child.IsChecked);
        }

        /// <summary>
        /// A null list skips the parent sync but still runs the rest. Every button with non-empty
        /// text inside any tree item is re-enabled, and the combo's checked-items text is refreshed
        /// last so it reflects the synced states.
        /// </summary>
        private void syncItemsCheckedState(IEnumerable<CheckTreeItem> itemsForParentSync)
        {
            if (itemsForParentSync != null)
            {
                itemsForParentSync.ForEach(syncParentCheckedState);
            }

            foreach (var item in _initiatorsComboBox.Items.AllItems().OfType<CheckTreeItem>())
            {
                foreach (var control in item.Controls)
                {
                    if (control is Button button && !button.Text.IsNullOrEmpty())
                    {
                        button.IsEnabled = true;
                    }
                }
            }

            _initiatorsComboBox.UpdateCheckedItemsText();
        }

        private void normalizeItemsCheckedState()
        {
            // Used after restoring. Every checked item re-syncs its ancestors, so parents reflect
            // children checked programmatically.
            var items = _initiatorsComboBox.Items.AllItems().OfType<CheckTreeItem>().Where(item => item.IsChecked).ToArray();
            syncItemsCheckedState(items);
        }

        private void restoreCheckedItemsFromParameter()
        {
            // The sources are tried in priority order. Saved descriptors come first. With no
            // descriptors and no legacy string, the scope nodes come from Parameter.Initiator.
            // Otherwise the legacy string is matched against the tree. When nothing matches, the
            // tree keeps its unchecked state.
            var savedInitiators = Parameter.InitiatorDescriptors ?? Array.Empty<InitiatorDescriptor>();
            var legacyInitiator = Parameter.LegacyInitiator;

            CheckTreeItem[] itemsToRestore;
            if (savedInitiators.Length > 0)
            {
                // Работаем только с сохранёнными инициаторами (новый формат)
                itemsToRestore = restoreByDescriptors(savedInitiators);
            }
            else if (string.IsNullOrEmpty(legacyInitiator))
            {
                // Нет сохранённых инициаторов => Низкоуровневые источники
                itemsToRestore = restoreScopeNodesFromFilter();
            }
            else
            {
                // Поддержка старого формата
                itemsToRestore = restoreByLegacy(legacyInitiator);
            }

            if (!itemsToRestore.Any())
            {
                return;
            }

            // Items are marked checked before the combo and parent states are updated, so the sync
            // sees the final leaf states.
            itemsToRestore.ForEach(item => item.IsChecked = true);
            _initiatorsComboBox.UpdateCheckedState(itemsToRestore, false);
            normalizeItemsCheckedState();
        }

        private CheckTreeItem[] restoreByDescriptors(IEnumerable<InitiatorDescriptor> descriptors)
        {
            if (descriptors == null)
            {
                return Array.Empty<CheckTreeItem>();
            }

            // Matching relies on InitiatorDescriptor's Equals and GetHashCode. An item is restored
            // when its Data yields a descriptor equal to a saved one. EventFilter items never
            // yield a descriptor, so this path cannot restore them.
            var savedSet = new HashSet<InitiatorDescriptor>(descriptors);

            return _initiatorsComboBox.Items.AllItems()
                .OfType<CheckTreeItem>()
                .Where(item => tryCreateInitiatorDescriptor(item.Data, out var descriptor)
                               && savedSet.Contains(descriptor))
                .ToArray();
        }

        private CheckTreeItem[] restoreScopeNodesFromFilter()
        {
            // Only items whose Data is an EventFilter are considered, so detector, list and ray
            // items stay unchecked on this path.
            return _initiatorsComboBox.Items.AllItems()
                .OfType<CheckTreeItem>()
                .Where(item => item.Data is EventFilter value
                               && isInitiatorScopeChecked(value, Parameter.Initiator))
                .ToArray();
        }

        private CheckTreeItem[] restoreByLegacy(string legacyInitiator)
        {
            if (legacyInitiator.IsNullOrEmpty())
            {
                return Array.Empty<CheckTreeItem>();
            }

            // Every matching item is returned, so one legacy string can check several nodes, for
            // example every event node with that name.
            return _initiatorsComboBox.Items.AllItems()
                .OfType<CheckTreeItem>()
                .Where(item => isLegacyInitiatorMatch(item, legacyInitiator))
                .ToArray();
        }

        /// <summary>
        /// All comparisons ignore case, and the first match wins. The order is node text, component
        /// name, then, for detector searchers, access point, detector display name and event name.
        /// For example, "gate" matches a node whose text is "Gate".
        /// </summary>
        private static bool isLegacyInitiatorMatch(CheckTreeItem item, string legacyValue)
        {
            if (legacyValue.IsNullOrEmpty() || item is null)
            {
                return false;
            }

            // По тексту узла
            if (!item.Text.IsNullOrEmpty()
                && string.Equals(item.Text, legacyValue, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // По имени компонента
            if (item.Data is INamedComponent named
                && string.Equals(named.Name, legacyValue, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (item.Data is DetectorSearcher searcher)
            {
                // Type-level searchers have no Detector, so only their event name can match.
                var accessPoint = searcher.Detector?.AccessPoint;
                if (!accessPoint.IsNullOrEmpty()
                    && string.Equals(accessPoint, legacyValue, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                var detectorName = searcher.Detector?.DisplayName;
                if (!detectorName.IsNullOrEmpty()
                    && string.Equals(detectorName, legacyValue, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                var eventName = searcher.Event?.Name;
                if (!eventName.IsNullOrEmpty()
                    && string.Equals(eventName, legacyValue, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        private void fillFilter()
        {
            if (Source == null)
            {
                return;
            }

            // One filter initiator is built for each most-specific checked item, as returned by
            // getSelectedInitiators. Each starts from the parameter's scope, category and comment,
            // and the switch overrides fields by the kind of Data.
            var values = getSelectedInitiators().Select(item => item.Data).ToArray();
            var initiators = new List<SearchFragmentEventFilter.Initiator>();
            foreach (var i in values)
            {
                var initiator = new SearchFragmentEventFilter.Initiator
                {
                    Initiators = Parameter.Initiator,
                    AlertFlagType = Parameter.EventType,
                    Comment = Parameter.Comment
                };

                switch (i)
                {
                    case DetectorSearcher descriptor:
                        initiator.Searcher = descriptor.SearcherType;
                        initiator.DetectorType = descriptor.DetectorType;
                        initiator.Detector = descriptor.Detector;
                        initiator.DetectorEvent = descriptor.Event;
                        break;
                    case Pair<SearcherType, Guid?> searcher:
                        initiator.Searcher = searcher.First;
                        initiator.SearcherList = searcher.Second;
                        break;
                    // A scope item such as Operator replaces the parameter's scope with its own
                    // flag for this initiator only.
                    case EventFilter eventFilter:
                        initiator.Initiators = eventFilter;
                        break;
                }

                // Rays have no case in the switch, so their data reaches the filter only through
                // this cast; for every other kind Ray is null.
                initiator.Ray = i as IRay;
                initiators.Add(initiator);
            }

            // When nothing is checked, one initiator built from the parameter alone is added, so
            // the filter always gets at least one entry.
            if (!initiators.Any())
            {
                initiators.Add(new SearchFragmentEventFilter.Initiator
                {
                    AlertFlagType = Parameter.EventType,
                    Comment = Parameter.Comment,
                    Initiators = Parameter.Initiator
                });
            }

            // The source's list is replaced, not merged, so unchecked items drop out of the
            // filter.
            Source.Filter.Initiators.Clear();
            Source.Filter.Initiators.AddRange(initiators);
        }

        protected override void FillData()
        {
            // Descriptors come from every checked item's Data that maps to one; EventFilter items
            // contribute only to the scope mask above.
            var checkedItems = _initiatorsComboBox.GetCheckedItems(true).ToArray();

            // Only the scope bits of each EventFilter item count. For example, checking "All
            // initiators" and "Operator" gives the union of their masks with the all-initiators mask (Initiators).
            var initiators = checkedItems
                    .Select(item => item.Data)
                    .OfType<EventFilter>()
                    .Aggregate(EventFilter.None, (acc, value) => acc | (value & EventFilter.Initiators));

            var descriptors = new List<InitiatorDescriptor>();
            foreach (var item in checkedItems)
            {
                if (tryCreateInitiatorDescriptor(item.Data, out var descriptor))
                {
                    descriptors.Add(descriptor);
                }
            }

            // Picks the scope in this order. First the scope flags of the checked EventFilter
            // items, OR-ed together. If none are checked, the scope bits already stored in
            // Parameter.Filter are used. If that is empty too, all initiators are used, so the criterion
            // never gets an empty scope.
            var scopeForCriterion = (EventFilter)(initiators != EventFilter.None ? initiators
                : (Parameter.Filter & EventFilter.Initiators));
            if (scopeForCriterion == EventFilter.None)
            {
                scopeForCriterion = EventFilter.Initiators;
            }

            // The scope and the descriptor list are handed over together, so the saved descriptors
            // always match the current checks.
            Parameter.SetInitiatorDescriptors(scopeForCriterion, descriptors);

            // The category is kept unchanged when the combo has no selected data.
            if (_eventFilterComboBox.SelectedData != null)
            {
                Parameter.EventType = (EventFilter)_eventFilterComboBox.SelectedData;
            }

             // A hidden comment box stores an empty comment, so switching to a category without
             // comments clears it. A visible one stores trimmed text, for example "  gate  "
             // becomes "gate".
             Parameter.Comment = _commentTextBox.IsVisible ? _commentTextBox.Text.Trim() : string.Empty;

            fillFilter();
        }

        /// <summary>
        /// Detector searchers use the detector's access point and the event id, and both are null
        /// for type-level nodes. Recognition searchers use the searcher type and list id. Rays use
        /// their identity name. Any other Data, including EventFilter, yields no descriptor.
        /// </summary>
        private static bool tryCreateInitiatorDescriptor(object data, out InitiatorDescriptor descriptor)
        {
            switch (data)
            {
                case DetectorSearcher detectorSearcher:
                    descriptor = InitiatorDescriptor.CreateDetectorDescriptor(
                        detectorSearcher.SearcherType,
                        detectorSearcher.DetectorType,
                        detectorSearcher.Detector?.AccessPoint,
                        detectorSearcher.Event?.Id);
                    return true;

                case Pair<SearcherType, Guid?> searcher:
                    descriptor = InitiatorDescriptor.CreateSearcherDescriptor(searcher.First, searcher.Second);
                    return true;

                case IRay ray:
                    descriptor = InitiatorDescriptor.CreateRayDescriptor(ray.Identity?.Name);
                    return true;

                default:
                    descriptor = default;
                    return false;
            }
        }

        /// <summary>
        /// The "All initiators" node counts as checked only when the saved scope equals all initiators
        /// exactly. Any other scope node counts as checked when its bits are set in the saved
        /// scope. A value with no scope bits is never restored.
        /// </summary>
        private static bool isInitiatorScopeChecked(EventFilter value, EventFilter selectedInitiators)
        {
            value &= EventFilter.Initiators;
            if (value == EventFilter.None)
            {
                return false;
            }

            // For example, a saved scope of InitiatedByOperator alone restores the Operator node
            // but not "All initiators".
            return value == EventFilter.Initiators
                ? selectedInitiators == EventFilter.Initiators
                : selectedInitiators.IsSet(value);
        }

        /// <summary>
        /// Returns checked items that have no checked child, which are the most specific
        /// selections. A type node with two checked event children yields the two events. A checked
        /// single-event detector node, having no children, yields itself.
        /// </summary>
        private IEnumerable<CheckTreeItem> getSelectedInitiators() => _initiatorsComboBox.GetCheckedItems(false).Where(item => !item.Items.OfType<CheckTreeItem>().Any(child => child.IsChecked)).ToArray();

        /// <summary>
        /// Only removal by the remove button takes the parameter out of the events criterion and
        /// empties the source's filter initiators. Other removals only run the base handling.
        /// </summary>
        protected override void OnBeforeRemoved(bool byRemoveButton)
        {
            base.OnBeforeRemoved(byRemoveButton);

            if (!byRemoveButton)
            {
                return;
            }

            if (Source.SelectedQuery.Value.Criterion is EventsCriterion eventCriterion)
            {
                eventCriterion.Remove(Parameter);
            }

            Source.Filter.Initiators.Clear();
        }

        /// <summary>
        /// Static, so it is set before the constructor reads it even though it is declared later.
        /// Every value control gets a left indent of 10 and 2 on the other sides.
        /// </summary>
        private static readonly Padding _valuePadding = new Padding(10, 2, 2, 2);

        /// <summary>
        /// Data for detector tree nodes, where SearcherType sets the level. A type node carries
        /// DetectorType. A per-detector node carries Detector. Type events carry DetectorType and
        /// Event. Per-detector events carry Detector, Event and an empty DetectorType.
        /// </summary>
        private class DetectorSearcher
        {
            public SearcherType SearcherType { get; set; }
            public string DetectorType { get; set; }
            public Detector Detector { get; set; }
            public DetectorEventInfo Event { get; set; }
        }
    }
}
