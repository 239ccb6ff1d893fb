/*
 * Shows a strip of layout thumbnails inside a rollup panel. It turns clicks, drag reordering,
 * inline text edits and hot-key commands into events for the owner. InitLayoutThumbnails builds
 * the whole set, while Add, Update and RemoveBy change single entries. Each of these keeps three
 * things in step: the id-to-thumbnail dictionary, the panel's item order and the layout-to-map
 * table. Selection, default and hot-key focus are each held as one layout id, and each setter
 * moves a flag from the old thumbnail to the new one. Hot-key commands from a global manager step
 * the selection or the focus through the panel with wrap-around, and Dispose detaches that
 * subscription.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;
using DRAREREX.Framework.UI.Contracts.GraphicControls.RollupPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Layouts.XKrator;
using DRAREREX.Framework.Joystick;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.LayoutSelector
{
    /// <summary>
    /// Hosts one rollup panel that fills the widget through a spring layout; every thumbnail is a
    /// child of that panel, not of this widget.
    /// </summary>
    public class LayoutSelectorView : Widget.Widget, ILayoutSelectorView
    {
        public LayoutSelectorView(string skinId, IUIControlsFactory controlsFactory, IGraphicControlRenderer renderer)
            : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
            _rollupPanel = _controlsFactory.CreateRollupPanel(string.Empty, SCROLL_PANEL_SKIN_ID);
            _rollupPanel.ItemOrderChanged += rollupPanel_ItemOrderChanged;
            // _canReorderLayouts is already true here because field initializers run before the
            // constructor body; updateCanChangeOrder recomputes the flag once delete mode or the
            // reorder flag changes.
            _rollupPanel.CanChangeOrder = _canReorderLayouts;
            Controls.Add(_rollupPanel);
            _springLayout = new SpringLayout();
            Layout = _springLayout;
            _layoutThumbnails = new Dictionary<Guid /*layout id*/, ILayoutThumbnail>();
            IsFocusable = false;

            // One shared text editor serves every user-defined thumbnail; its events carry the
            // edited thumbnail as the key, and the handlers check that key against this view's
            // thumbnails.
            _thumbnailTextEditor = new ButtonTextEditor(controlsFactory);
            _thumbnailTextEditor.TextChanged += thumbnailTextEditor_TextChanged;
            _thumbnailTextEditor.HiddenTextChanged += thumbnailTextEditor_HiddenTextChanged;

            // Dispose removes this handler again; without that, the global manager would keep
            // referencing this view and keep routing commands to it.
            subscribeToGlobalEvents();
        }

        #region consts

        public const string NORMAL_LAYOUT_THUMBNAIL_SKIN_ID = "{C5A68D67-63FF-4319-AC36-83A038DFEF13}";
        public const string ALARM_LAYOUT_THUMBNAIL_SKIN_ID = "{481E307F-DB26-4C55-AB01-BCA769FEC01C}";
        public const string FAVORITE_LAYOUT_THUMBNAIL_SKIN_ID = "{7F4672DF-62A2-4C6F-94F4-EEFDAAABDDA4}";
        public const string DYNAMIC_LAYOUT_THUMBNAIL_SKIN_ID = "{1DB51271-DAA2-4828-A45B-A740BA64411D}";
        public const string MAP_ONLY_LAYOUT_THUMBNAIL_SKIN_ID = "{21129980-75F9-42E1-BFA3-F364917D1BA7}";
        public const string SCROLL_PANEL_SKIN_ID = "{9FB2DA05-6AC1-4083-9E32-73DD4228ED38}";

        /// <summary>
        /// Marks that no layout is selected or focused; the navigation helpers compare against it
        /// to decide when to start from an end of the strip.
        /// </summary>
        private static readonly Guid UNDEFINED_SELECTED_LAYOUT_ID = Guid.Empty;

        #endregion consts

        #region fields

        /// <summary>
        /// Maps each layout id to its thumbnail. The same thumbnails sit in the rollup panel, and
        /// the panel's order, not this dictionary's, is the on-screen order used for navigation.
        /// </summary>
        private readonly IDictionary<Guid /*layout id*/, ILayoutThumbnail> _layoutThumbnails;
        private readonly SpringLayout _springLayout;
        private readonly IGraphicControlsFactory _controlsFactory;
        private readonly IRollupPanel _rollupPanel;
        private readonly IButtonTextEditor _thumbnailTextEditor;

        /// <summary>
        /// Holds, per layout id, the linked map id and the resolved map or null. It stays null
        /// until the first full InitLayoutThumbnails call, and resolveMapLink writes into it
        /// without a null check, so Add and Update rely on that call having run.
        /// </summary>
        private IDictionary<Guid /*layout id*/, KeyValuePair<Guid /*map id*/, IMap>> _mapLinks;

        private bool _isDeleteLayoutMode;
        private Guid _selectedLayoutId = UNDEFINED_SELECTED_LAYOUT_ID;
        private Guid _defaultLayoutId = Guid.Empty;
        /// <summary>
        /// Focus is kept apart from selection: navigation commands move only the focus, and
        /// SelectGlobal turns the focused layout into the selected one.
        /// </summary>
        private Guid _focusedLayoutId = UNDEFINED_SELECTED_LAYOUT_ID;
        private bool _canReorderLayouts = true;

        #endregion fields

        #region properties

        [Themeable(false)]
        public bool CanUseDefaultLayout { get; set; } = true;

        [Themeable(false)]
        public Guid SelectedLayoutId
        {
            get { return _selectedLayoutId; }
            set
            {
                // IsSelected is cleared on the old thumbnail before the new id is looked up. An id
                // with no thumbnail leaves nothing selected and stores Guid.Empty, not the
                // requested id.
                if (_selectedLayoutId == value)
                {
                    return;
                }

                ILayoutThumbnail thumbnail;
                if (_layoutThumbnails.TryGetValue(_selectedLayoutId, out thumbnail))
                {
                    // ReSharper disable once PossibleNullReferenceException
                    thumbnail.IsSelected = false;
                }

                if (_layoutThumbnails.TryGetValue(value, out thumbnail))
                {
                    // ReSharper disable once PossibleNullReferenceException
                    _selectedLayoutId = value;
                    thumbnail.IsSelected = true;
                    return;
                }

                _selectedLayoutId = UNDEFINED_SELECTED_LAYOUT_ID;
            }
        }

        [Themeable(false)]
        public Guid DefaultLayoutId
        {
            get { return _defaultLayoutId; }
            set
            {
                // Moves IsDefault the same way. Example: with A as default, setting B moves the
                // flag from A to B, while setting an id with no thumbnail clears A and stores
                // Guid.Empty. createLayoutThumbnail reads this value, so setting it before the
                // thumbnails exist leaves it at Guid.Empty.
                if (_defaultLayoutId == value)
                {
                    return;
                }

                ILayoutThumbnail thumbnail;
                if (_layoutThumbnails.TryGetValue(_defaultLayoutId, out thumbnail))
                {
                    // ReSharper disable once PossibleNullReferenceException
                    thumbnail.IsDefault = false;
                }

                if (_layoutThumbnails.TryGetValue(value, out thumbnail))
                {
                    _defaultLayoutId = value;
                    thumbnail.IsDefault = true;
                    return;
                }

                _defaultLayoutId = Guid.Empty;
            }
        }

        [Themeable(false)]
        public Guid FocusedLayoutId
        {
            get { return _focusedLayoutId; }
            set
            {
                // Works like SelectedLayoutId but drives IsFocused, which the hot-key navigation
                // moves through the strip.
                if (_focusedLayoutId == value)
                {
                    return;
                }

                ILayoutThumbnail thumbnail;
                if (_layoutThumbnails.TryGetValue(_focusedLayoutId, out thumbnail))
                {
                    // ReSharper disable once PossibleNullReferenceException
                    thumbnail.IsFocused = false;
                }

                if (_layoutThumbnails.TryGetValue(value, out thumbnail))
                {
                    // ReSharper disable once PossibleNullReferenceException
                    _focusedLayoutId = value;
                    thumbnail.IsFocused = true;
                    return;
                }

                _focusedLayoutId = UNDEFINED_SELECTED_LAYOUT_ID;
            }
        }

        public bool HasOnlyDynamicLayout
        {
            // True only when there is exactly one thumbnail and its key is the standard dynamic
            // layout id; an empty or larger set gives false.
            get { return _layoutThumbnails.Count == 1 ? _layoutThumbnails.First().Key == StandardLayoutId.DYNAMIC_GUID : false; }
        }

        public bool HasNoThumbnails
        {
            get { return _layoutThumbnails.IsNullOrEmpty(); }
        }

        public bool IsDeleteLayoutMode
        {
            get { return _isDeleteLayoutMode; }
            set
            {
                // Pushes the mode to every thumbnail and recomputes reordering, because dragging
                // is allowed only in delete mode.
                _isDeleteLayoutMode = value;
                updateCanChangeOrder();
                _layoutThumbnails.ForEach(thumbnail => thumbnail.Value.IsDeleteLayoutMode = _isDeleteLayoutMode);
            }
        }

        public bool CanReorderLayouts
        {
            get { return _canReorderLayouts; }
            set
            {
                if (_canReorderLayouts == value)
                    return;
                _canReorderLayouts = value;
                updateCanChangeOrder();
            }
        }

        private void updateCanChangeOrder()
        {
            // not need reodering in user mode
            _rollupPanel.CanChangeOrder = _isDeleteLayoutMode && _canReorderLayouts;
        }

        public bool IsLayoutAdded(Guid id)
        {
            return _layoutThumbnails.Keys.Contains(id);
        }

        #endregion properties

        #region events

        public event KeyValueDataEventHandler<Guid /*layout id*/, string /*new layout name*/> LayoutDisplayNameChanged;
        public event KeyValueDataEventHandler<Guid /*layout id*/, string /*new layout ID*/> LayoutDisplayIDChanged;
        public event EventHandler<ApplyLayoutArgs> LayoutMustApplied;
        public event DataEventHandler<bool> PanelExpandedChanged
        {
            add { _rollupPanel.PanelExpandedChanged += value; }
            remove { _rollupPanel.PanelExpandedChanged -= value; }
        }
        public event DataEventHandler<List<Guid>> LayoutsOrderChanged;

        #endregion events

        #region creation

        /// <summary>
        /// With onlyCamerasUpdated true, the existing thumbnails are kept and only their map links
        /// and images are refreshed. Otherwise the map table, panel constraints and thumbnails are
        /// rebuilt from scratch. The isShared flag of each pair is used only in the rebuild path.
        /// </summary>
        public void InitLayoutThumbnails(IList<KeyValuePair<ILayout, bool /*isShared*/>> layouts, bool onlyCamerasUpdated)
        {
            // The selection is reset through the setter, so the previously selected thumbnail
            // gets IsSelected = false even when the thumbnails are kept.
            SelectedLayoutId = UNDEFINED_SELECTED_LAYOUT_ID;

            var plainLayouts = layouts.Select(o => o.Key).ToList();

            if (!onlyCamerasUpdated)
            {
                // Map links are resolved before thumbnails are created because
                // createLayoutThumbnail reads them to fill each thumbnail's map info and tooltip.
                resolveMapLinks(plainLayouts);
                setControlConstraints();
                clearThumbnailsList();
                addThumbnails(layouts);
                InvalidateLayout();
            }

            // Runs in both paths; after a rebuild it resolves every map again, recomputes the
            // grids and redraws the images.
            updateMapLinks(plainLayouts);
        }

        #endregion creation

        #region LayoutSelectorUtils

        public void Add(ILayout layout, bool isShared, int index = 0)
        {
            Guard.ArgumentNotNull(layout, "layout");

            // The map link is resolved first so the new thumbnail's map info and tooltip see it.
            // index is a position in the rollup panel, and the default 0 puts the layout at the
            // front.
            resolveMapLink(layout.LayoutGuid, layout.MapId, ServiceLocator.GetInstance<IMapManager>());
            insertLayoutThumbnail(index, layout, isShared);
        }

        public void Update(ILayout layout, bool isShared)
        {
            Guard.ArgumentNotNull(layout, "layout");

            ILayoutThumbnail thumbnail;
            if (_layoutThumbnails.TryGetValue(layout.LayoutGuid, out thumbnail))
            {
                resolveMapLink(layout.LayoutGuid, layout.MapId, ServiceLocator.GetInstance<IMapManager>());
                // The skin depends on MapOnly mode, so a change into or out of MapOnly rebuilds
                // the thumbnail at its old panel index. Selection is saved and restored because
                // RemoveBy clears it when the removed layout was selected. Other mode changes fall
                // through to the in-place update below.
                if (layout.MapViewMode != thumbnail.MapLink.MapViewMode)
                {
                    if (layout.MapViewMode == MapViewMode.MapOnly || thumbnail.MapLink.MapViewMode == MapViewMode.MapOnly)
                    {
                        var lastSelectedLayoutId = SelectedLayoutId;
                        int index;
                        RemoveBy(layout.LayoutGuid, out index);
                        insertLayoutThumbnail(index, layout, isShared);
                        SelectedLayoutId = lastSelectedLayoutId;
                        return;
                    }
                }

                // A display id of "0" counts as no id. Example: id "7" with name "Hall" gives
                // "7.Hall", while id "0" or an empty id gives just "Hall".
                if (!string.IsNullOrEmpty(layout.DisplayId) && layout.DisplayId != "0")
                {
                    thumbnail.Text = layout.DisplayId + "." + layout.DisplayName;
                }
                else
                {
                    thumbnail.Text = layout.DisplayName;
                }

                // The tooltip is rebuilt inside this call, through setMapLinkInfoFor, after the
                // new text is set.
                updateThumbnailImageParameters(thumbnail, layout);
            }
        }

        /// <summary>
        /// Удаляет байнд к layoutId и превьюшку
        /// </summary>
        /// <param name="layoutId"></param>
        /// <param name="index"></param>
        /// <returns>
        /// bool IsShared
        /// </returns>
        public bool RemoveBy(Guid layoutId, out int index)
        {
            // When no thumbnail matches, index stays -1 and false is returned. A found thumbnail
            // yields its panel index, which Update uses to re-insert at the same place.
            index = -1;
            ILayoutThumbnail thumb;
            if (!_layoutThumbnails.TryGetValue(layoutId, out thumb))
            {
                // try find it in dynamic layouts
                thumb = _layoutThumbnails.Values.FirstOrDefault(th => th.LayoutId == layoutId);
            }

            if (thumb == null)
            {
                return false;
            }

            // The index must be read before the thumbnail is removed from the panel below.
            index = _rollupPanel.IndexOf(thumb);

            var wasShared = thumb.IsShared;

            // Handlers are detached before disposal so the view holds no subscriptions on a
            // disposed thumbnail.
            unsubscribeThumbnail(thumb);
            _mapLinks?.Remove(layoutId);

            // remove thumbnail
            _layoutThumbnails.Remove(layoutId);

            _rollupPanel.Remove(thumb);

            thumb.Dispose();
            // The selection is reset through the setter and ends at Guid.Empty; the thumbnail is
            // already out of the dictionary, so no flag is cleared on it.
            if (_selectedLayoutId == layoutId)
            {
                SelectedLayoutId = UNDEFINED_SELECTED_LAYOUT_ID;
            }

            return wasShared;
        }

        public void SetDisplayName(Guid layoutId, string newLayoutName)
        {
            // Unknown ids are ignored. The text follows the same "id.name" rule as Update, and the
            // tooltip is refreshed because its first line is that text.
            ILayoutThumbnail thumbnail;
            if (_layoutThumbnails.TryGetValue(layoutId, out thumbnail))
            {
                thumbnail.DisplayName = newLayoutName;
                if (!string.IsNullOrEmpty(thumbnail.DisplayID) && thumbnail.DisplayID != "0")
                {
                    thumbnail.Text = thumbnail.DisplayID + "." + thumbnail.DisplayName;
                }
                else
                {
                    thumbnail.Text = thumbnail.DisplayName;
                }
                setToolTipTextForThumbnail(thumbnail);
            }
        }

        public void SetDisplayID(Guid layoutId, string displayID)
        {
            ILayoutThumbnail thumbnail;
            if (_layoutThumbnails.TryGetValue(layoutId, out thumbnail))
            {
                // An empty id or "0" shows the name alone. A "0" is non-empty, though, so it still
                // appears as an ID line in the tooltip.
                thumbnail.DisplayID = displayID;

                if (!string.IsNullOrEmpty(thumbnail.DisplayID) && thumbnail.DisplayID != "0")
                {
                    thumbnail.Text = thumbnail.DisplayID + "." + thumbnail.DisplayName;
                }
                else
                {
                    thumbnail.Text = thumbnail.DisplayName;
                }
                setToolTipTextForThumbnail(thumbnail);
            }
        }

        private void updateMapLinks(List<ILayout> layouts)
        {
            // Does nothing until a full init has created the table.
            if (_mapLinks == null)
            {
                return;
            }

            var mapManager = ServiceLocator.GetInstance<IMapManager>();
            // The loop runs over a snapshot because resolveMapLink writes into _mapLinks, and
            // changing a dictionary while enumerating it throws.
            var mapLinks = _mapLinks.ToList();
            // Two layouts with the same id in the list make ToDictionary throw. Links whose layout
            // has no thumbnail or is missing from the list are refreshed but get no image update.
            var layoutsByIdDictionary = layouts.ToDictionary(l => l.LayoutGuid);
            foreach (var mapLink in mapLinks)
            {
                var layoutId = mapLink.Key;
                var linkedMap = mapLink.Value;
                resolveMapLink(layoutId, linkedMap.Key, mapManager);

                ILayoutThumbnail thumbnail;
                ILayout layout;
                if (_layoutThumbnails.TryGetValue(layoutId, out thumbnail) && layoutsByIdDictionary.TryGetValue(layoutId, out layout))
                {
                    updateThumbnailImageParameters(thumbnail, layout);
                }
            }
        }

        #endregion thumbnails maintenance

        #region grid calculation

        private global::System.Drawing.RectangleF[] getNewGrid(ILayout layout)
        {
            // MapOnly layouts get a null grid; all others get their cell rectangles from
            // XKratorLayoutHelper.
            if (layout.MapViewMode == MapViewMode.MapOnly)
            {
                return null;
            }

            return XKratorLayoutHelper.GetLayoutGrid(layout, true);
        }

        #endregion grid calculation

        #region thumbnails maintenance

        private void addThumbnails(IEnumerable<KeyValuePair<ILayout, bool>> layouts)
        {
            ILayoutManager layoutManager = ServiceLocator.GetInstance<ILayoutManager>();
            IList<ISelectableItem> items = new List<ISelectableItem>();
            // Thumbnails are added to the panel in one AddRange, in list order. A repeated layout
            // id overwrites the dictionary entry, but both thumbnails still reach the panel.
            foreach (var pair in layouts)
            {
                ILayoutThumbnail layoutThumbnail = createLayoutThumbnail(layoutManager, pair.Key, pair.Value);
                items.Add(layoutThumbnail);
                _layoutThumbnails[pair.Key.LayoutGuid] = layoutThumbnail;
            }
            _rollupPanel.AddRange(items);
        }

        private void updateThumbnailImageParameters(ILayoutThumbnail thumbnail, ILayout layout)
        {
            // Refreshes the map info (and with it the tooltip) and recomputes the grid; the grid
            // must be set before UpdateLayoutImage redraws.
            setMapLinkInfoFor(thumbnail, layout.MapViewMode);
            thumbnail.Grid = getNewGrid(layout);
            thumbnail.UpdateLayoutImage();
        }

        private void subscribeThumbnail(ILayoutThumbnail thumbnail)
        {
            // Every subscription here must be mirrored in unsubscribeThumbnail, which RemoveBy and
            // clearThumbnailsList call before disposing.
            thumbnail.DeleteLayoutClicked += thumbnail_DeleteLayoutClicked;
            thumbnail.ParentChanged += thumbnail_ParentChanged;
            thumbnail.Click += thumbnail_Click;
        }

        private void unsubscribeThumbnail(ILayoutThumbnail thumbnail)
        {
            thumbnail.DeleteLayoutClicked -= thumbnail_DeleteLayoutClicked;
            thumbnail.ParentChanged -= thumbnail_ParentChanged;
            thumbnail.Click -= thumbnail_Click;
        }

        private ILayoutThumbnail getSelectedThumbnail()
        {
            ILayoutThumbnail selectedThumbnail;
            if (_layoutThumbnails.TryGetValue(_selectedLayoutId, out selectedThumbnail))
            {
                return selectedThumbnail;
            }
            return null;
        }

        private ILayoutThumbnail getFocusedThumbnail()
        {
            ILayoutThumbnail thumbnail;
            if (_layoutThumbnails.TryGetValue(_focusedLayoutId, out thumbnail))
            {
                return thumbnail;
            }
            return null;
        }

        private int getSelectedThumbnailIndex()
        {
            var selectedThumbnail = getSelectedThumbnail();
            // Returns -1 when nothing is selected or the selected id has no thumbnail.
            return selectedThumbnail != null ? _rollupPanel.IndexOf(selectedThumbnail) : -1;
        }

        private int getFocusedThumbnailIndex()
        {
            var focusedThumbnail = getFocusedThumbnail();
            return focusedThumbnail != null ? _rollupPanel.IndexOf(focusedThumbnail) : -1;
        }

        public void SelectPreviousLayout()
        {
            // Does nothing with zero or one thumbnail. Otherwise it moves the selection one step
            // back with wrap-around and asks the owner to apply it.
            if (_layoutThumbnails.Count <= 1)
            {
                return;
            }
            var selectedThumbnailIndex = getSelectedThumbnailIndex();
            ILayoutThumbnail selectedThumbnail = getPreviousThumbnail(selectedThumbnailIndex);
            if (selectedThumbnail == null)
            {
                return;
            }

            SelectedLayoutId = selectedThumbnail.LayoutId;
            onLayoutMustApplied(new ApplyLayoutArgs(SelectedLayoutId));
        }

        private ILayoutThumbnail getPreviousThumbnail(int selectedThumbnailIndex)
        {
            // Wraps to the last item when nothing is selected or the index is 0. Example: with 4
            // thumbnails, index 2 gives item 1 and index 0 gives item 3. The last position comes
            // from the dictionary count, so the panel is expected to hold exactly the dictionary's
            // thumbnails. The undefined check reads the selection even when processNavigateLeft
            // passes a focus index.
            if (SelectedLayoutId.Equals(UNDEFINED_SELECTED_LAYOUT_ID) || selectedThumbnailIndex == 0)
            {
                return _rollupPanel.GetControlAt(_layoutThumbnails.Count - 1) as ILayoutThumbnail;
            }
            return _rollupPanel.GetControlAt(selectedThumbnailIndex - 1) as ILayoutThumbnail;
        }

        public void SelectNextLayout()
        {
            // This method has no count guard. With one thumbnail that is already selected, it
            // selects the same thumbnail and raises LayoutMustApplied again; with no thumbnails,
            // getNextThumbnail returns null and nothing happens.
            var selectedThumbnailIndex = -1;
            ILayoutThumbnail selectedThumbnail;
            if (_layoutThumbnails.TryGetValue(_selectedLayoutId, out selectedThumbnail))
            {
                selectedThumbnailIndex = _rollupPanel.IndexOf(selectedThumbnail);
            }
            selectedThumbnail = getNextThumbnail(selectedThumbnailIndex);
            if (selectedThumbnail == null)
            {
                return;
            }

            SelectedLayoutId = selectedThumbnail.LayoutId;
            onLayoutMustApplied(new ApplyLayoutArgs(SelectedLayoutId));
        }

        private ILayoutThumbnail getNextThumbnail(int selectedThumbnailIndex)
        {
            // Wraps to the first item when nothing is selected, the index is -1 or the index is
            // the last position. Example: with 4 thumbnails, index 1 gives item 2 and index 3
            // gives item 0.
            if (SelectedLayoutId == UNDEFINED_SELECTED_LAYOUT_ID || selectedThumbnailIndex <= -1
                || selectedThumbnailIndex >= _layoutThumbnails.Count - 1)
            {
                if (_layoutThumbnails.Count > 0)
                {
                    return _rollupPanel.GetControlAt(0) as ILayoutThumbnail;
                }
                return null;
            }
            return _rollupPanel.GetControlAt(selectedThumbnailIndex + 1) as ILayoutThumbnail;
        }

        #endregion thumbnails maintenance

        #region handlers

        public event DataEventHandler<Guid /*layoutId*/> DeleteLayoutClicked;

        private void thumbnail_DeleteLayoutClicked(object sender, DataEventArgs<Guid /*layoutId*/> e)
        {
            // Forwards the layout id from the thumbnail's delete button; this view removes nothing
            // itself.
            DeleteLayoutClicked.Call(this, e.Data);
        }

        private void thumbnail_ParentChanged(object sender, DataEventArgs<IWidget> e)
        {
            var thumbnail = sender as ILayoutThumbnail;
            if (thumbnail != null)
            {
                // When a thumbnail gets a parent, it is given this view's Layer.
                thumbnail.Layer = Layer;
            }
        }

        private void thumbnail_Click(object sender, EventArgs e)
        {
            var thumbnail = sender as ILayoutThumbnail;
            if (thumbnail != null)
            {
                // A click raises LayoutMustApplied with the layout id but leaves SelectedLayoutId
                // unchanged here.
                onLayoutMustApplied(new ApplyLayoutArgs(thumbnail.LayoutId));
            }
        }

        #endregion handlers

        #region creation

        private void clearThumbnailsList()
        {
            // Detaches and disposes every tracked thumbnail, then empties the panel and clears the
            // dictionary. Selection and focus ids are not reset here; InitLayoutThumbnails resets
            // the selection before calling this.
            foreach (ILayoutThumbnail layoutThumbnail in _layoutThumbnails.Values)
            {
                unsubscribeThumbnail(layoutThumbnail);
                layoutThumbnail.Dispose();
            }
            _rollupPanel.RemoveAndDisposeAll();
            _layoutThumbnails.Clear();
        }

        private void insertLayoutThumbnail(int index, ILayout layout, bool isShared)
        {
            var layoutManager = ServiceLocator.GetInstance<ILayoutManager>();
            ILayoutThumbnail thumb = createLayoutThumbnail(layoutManager, layout, isShared);
            // An existing entry for the same id is overwritten before the thumbnail is inserted at
            // the panel index.
            _layoutThumbnails[layout.LayoutGuid] = thumb;
            _rollupPanel.Insert(index, thumb);
        }

        private ILayoutThumbnail createLayoutThumbnail(ILayoutManager layoutManager, ILayout layout, bool isShared)
        {
            // The skin checks run in order and later matches win: MapOnly beats dynamic, which
            // beats favorite and alarm. Example: a dynamic layout in MapOnly mode gets the
            // map-only skin.
            string skinId = NORMAL_LAYOUT_THUMBNAIL_SKIN_ID;
            if (layout.LayoutGuid == StandardLayoutId.ALARM_GUID)
            {
                skinId = ALARM_LAYOUT_THUMBNAIL_SKIN_ID;
            }
            if (layout.LayoutGuid == StandardLayoutId.FAVORITE_GUID)
            {
                skinId = FAVORITE_LAYOUT_THUMBNAIL_SKIN_ID;
            }
            if (layout.IsDynamic)
            {
                skinId = DYNAMIC_LAYOUT_THUMBNAIL_SKIN_ID;
            }
            if (layout.MapViewMode == MapViewMode.MapOnly)
            {
                skinId = MAP_ONLY_LAYOUT_THUMBNAIL_SKIN_ID;
            }

            var thumbText = layout.DisplayIdWithName;
            var thumbnail = _controlsFactory.CreateLayoutThumbnail(
                skinId, 
                layout.LayoutGuid, 
                thumbText, 
                getNewGrid(layout), 
                layout.IsUserDefined ? _thumbnailTextEditor : null);
            // DisplayID, DisplayName and OwnerName are set before setMapLinkInfoFor because that
            // call also builds the tooltip, which reads them.
            thumbnail.DisplayID = layout.DisplayId;
            thumbnail.DisplayName = layout.DisplayName;

            if (isShared)
            {
                thumbnail.OwnerName = layoutManager.GetOwnerNameForLayout(layout);
            }
            subscribeThumbnail(thumbnail);
            setMapLinkInfoFor(thumbnail, layout.MapViewMode);
            // Switch thumbnail to shared mode
            thumbnail.IsShared = isShared;
            // Alarm styling is on when the layout is meant for alarms or is in alarm mode.
            thumbnail.IsForAlarm = layout.IsForAlarm || layout.IsAlarmMode;
            // New thumbnails copy the current delete mode and default id so that one added later
            // matches those already shown.
            thumbnail.IsDeleteLayoutMode = IsDeleteLayoutMode;
            thumbnail.IsDefault = layout.LayoutGuid == DefaultLayoutId;

            return thumbnail;
        }

        #endregion creation

        #region handlers

        private void rollupPanel_ItemOrderChanged(object sender, DataEventArgs<IGraphicControl> e)
        {
            // Rebuilds the full id order by matching each panel control back to its dictionary
            // key; First throws if a panel item has no entry.
            var layoutsOrder = new List<Guid>(_rollupPanel.Count);
            for (int i = 0; i < _rollupPanel.Count; i++)
            {
                var control = _rollupPanel.GetControlAt(i);
                layoutsOrder.Add(_layoutThumbnails.First(pair => pair.Value == control).Key);
            }
            // The moved item becomes selected and is applied before the new order is published.
            SelectedLayoutId = e.Data.As<ILayoutThumbnail>().LayoutId;
            onLayoutMustApplied(new ApplyLayoutArgs(SelectedLayoutId));

            LayoutsOrderChanged.Call(this, layoutsOrder);
        }

        private void thumbnailTextEditor_HiddenTextChanged(object sender, KeyValueDataEventArgs<IButtonWithEditableText, string> e)
        {
            var senderThumbnail = e.Key as ILayoutThumbnail;
            if (senderThumbnail == null)
            {
                Log.Debug("thumbnail_TextChangeRequested: sender isn't ILayoutThumbnail");
                return;
            }
            // The hidden text carries a new display id. It is forwarded only when it is empty or
            // when no thumbnail, the sender included, already uses it, so re-entering the current
            // id raises nothing. Example: with ids "1" and "2", typing "2" on the first thumbnail
            // is dropped, while "3" is forwarded.
            if (_layoutThumbnails.Values.Contains(senderThumbnail))
            {
                if (string.IsNullOrEmpty(e.Value) || !_layoutThumbnails.Values.Any(th => th.DisplayID == e.Value))
                {
                    LayoutDisplayIDChanged.Call(this, senderThumbnail.LayoutId, e.Value);
                }
            }
        }

        private void thumbnailTextEditor_TextChanged(object sender, KeyValueDataEventArgs<IButtonWithEditableText, string> e)
        {
            var senderThumbnail = e.Key as ILayoutThumbnail;
            if (senderThumbnail == null)
            {
                Log.Debug("thumbnail_TextChangeRequested: sender isn't ILayoutThumbnail");
                return;
            }
            // Names are not checked for duplicates, and any edit from one of this view's
            // thumbnails is forwarded. This handler leaves the thumbnail text unchanged;
            // SetDisplayName applies the new name.
            if (_layoutThumbnails.Values.Contains(senderThumbnail))
            {
                LayoutDisplayNameChanged.Call(this, senderThumbnail.LayoutId, e.Value);
            }
        }

        #endregion handlers

        #region map links helpers

        private void resolveMapLinks(IEnumerable<ILayout> layouts)
        {
            // The whole table is replaced, so links of layouts not in the list are dropped.
            _mapLinks = new Dictionary<Guid, KeyValuePair<Guid /*map id*/, IMap>>();
            var mapManager = ServiceLocator.GetInstance<IMapManager>();
            foreach (var layout in layouts)
            {
                resolveMapLink(layout.LayoutGuid, layout.MapId, mapManager);
            }
        }

        private void resolveMapLink(Guid layoutId, Guid mapId, IMapManager mapManager)
        {
            // An empty map id stores a null map without asking the map manager; the entry is still
            // written.
            IMap map = mapId != Guid.Empty ? mapManager.GetMapById(mapId) : null;
            _mapLinks[layoutId] = new KeyValuePair<Guid, IMap>(mapId, map);
        }

        private IMap getLinkedMapBy(Guid layoutId)
        {
            KeyValuePair<Guid, IMap> map;
            if (_mapLinks != null && _mapLinks.TryGetValue(layoutId, out map))
            {
                return map.Value;
            }
            return null;
        }
        
        private void setMapLinkInfoFor(ILayoutThumbnail thumbnail, MapViewMode mapViewMode)
        {
            // MapId and MapName come from the resolved map, so a link whose map was not found
            // shows Guid.Empty and no name even when the layout has a map id.
            var map = getLinkedMapBy(thumbnail.LayoutId);
            thumbnail.MapLink = new MapLinkInfo
                {
                    MapId = map != null ? map.Id : Guid.Empty,
                    MapName = map != null ? map.Name : null,
                    MapViewMode = mapViewMode
                };
            setToolTipTextForThumbnail(thumbnail);
        }
        private void setToolTipTextForThumbnail(ILayoutThumbnail thumbnail)
        {
            // The tooltip title is the thumbnail text, then one line each for map name, display id
            // and owner, each added only when non-empty. Example: text "7.Hall" with map "Floor"
            // and id "7" gives three lines.
            var nameBuilder = new StringBuilder(thumbnail.Text);
            if (!string.IsNullOrEmpty(thumbnail.MapLink.MapName))
            {
                nameBuilder.AppendLine();
                nameBuilder.AppendFormat(StringResources.LayoutSelectorView_Thumbnail_ToolTipMapName, thumbnail.MapLink.MapName);
            }
            if (!string.IsNullOrEmpty(thumbnail.DisplayID))
            {
                nameBuilder.AppendLine();
                nameBuilder.AppendFormat(StringResources.LayoutSelectorView_Thumbnail_ToolTipID, thumbnail.DisplayID);
            }
            if (!string.IsNullOrEmpty(thumbnail.OwnerName))
            {
                nameBuilder.AppendLine();
                nameBuilder.AppendFormat(StringResources.LayoutSelectorView_Thumbnail_ToolTipOwner, thumbnail.OwnerName);
            }
            thumbnail.ToolTipInfo.Title = nameBuilder.ToString();
        }

        #endregion map links helpers

        #region layout helpers

        private void setControlConstraints()
        {
            // Discards the old constraints and pins all four panel edges to this view with zero
            // offset, so the panel fills the widget.
            _springLayout.DiscardConstraints();
            _springLayout.SetConstraint(Edge.Right, _rollupPanel, 0, Edge.Right, this);
            _springLayout.SetConstraint(Edge.Top, _rollupPanel, 0, Edge.Top, this);
            _springLayout.SetConstraint(Edge.Left, _rollupPanel, 0, Edge.Left, this);
            _springLayout.SetConstraint(Edge.Bottom, _rollupPanel, 0, Edge.Bottom, this);
        }

        #endregion layout helpers

        private void onLayoutMustApplied(ApplyLayoutArgs applyLayoutArgs)
        {
            LayoutMustApplied.Call(this, applyLayoutArgs);
        }

        private void subscribeToGlobalEvents()
        {
            var hotKeys = ServiceLocator.GetInstance<IHotKeysInputManager>();
            hotKeys.CommandExecuteRequest += hotKeys_CommandExecuteRequest;
        }

        private void unsubscribeFromGlobalEvents()
        {
            IHotKeysInputManager hotKeys = ServiceLocator.GetInstance<IHotKeysInputManager>();
            // The null check lets disposal proceed when no hot-key manager is registered.
            if (hotKeys != null)
            {
                hotKeys.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
            }
        }

        private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            // Commands are ignored unless the view is attached to a root pane whose form is the
            // active form and the panel is visible, so only the selector in the active window
            // reacts.
            if (GetRootPane() == null
                || GetRootPane().PeerContainer.FindForm() != Form.ActiveForm
                || !((IGraphicControl)_rollupPanel).IsVisible)
            {
                return;
            }

            if (dataEventArgs.Command is MoveNextLayoutCommand)
            {
                SelectNextLayout();
                return;
            }
            if (dataEventArgs.Command is MovePrevLayoutCommand)
            {
                SelectPreviousLayout();
                return;
            }
            if (dataEventArgs.Command is NavigateLeft)
            {
                processNavigateLeft();
                return;
            }
            if (dataEventArgs.Command is NavigateRight)
            {
                processNavigateRight();
                return;
            }
            if (dataEventArgs.Command is ActivateLayoutPanel)
            {
                processActivateLayoutPanel();
                return;
            }
            if (dataEventArgs.Command is CancelGlobal)
            {
                processCancelGlobal();
                return;
            }
            if (dataEventArgs.Command is SelectGlobal)
            {
                processSelectGlobal();
                return;
            }

            // Any command not matched above collapses the panel.
            _rollupPanel.Collapse();
        }

        private void processSelectGlobal()
        {
            // Needs at least two thumbnails and a focused layout. The focused layout becomes
            // selected and is applied, then focus is cleared and the panel collapses.
            if (_layoutThumbnails.Count <= 1 || _focusedLayoutId == UNDEFINED_SELECTED_LAYOUT_ID)
            {
                return;
            }
            var focusedThumbnail = getFocusedThumbnail();
            if (focusedThumbnail == null)
            {
                return;
            }
            SelectedLayoutId = focusedThumbnail.LayoutId;
            onLayoutMustApplied(new ApplyLayoutArgs(SelectedLayoutId));
            resetFocusedItem();
        }

        private void processCancelGlobal()
        {
            resetFocusedItem();
        }

        private void processActivateLayoutPanel()
        {
            // Acts as a toggle. If a layout is already focused, or there are fewer than two
            // thumbnails, focus is cleared and the panel collapses. Otherwise the panel expands
            // and focus starts on the selected layout, if any.
            if (_layoutThumbnails.Count <= 1 || _focusedLayoutId != UNDEFINED_SELECTED_LAYOUT_ID)
            {
                resetFocusedItem();
                return;
            }
            _rollupPanel.Expand();
            var selectedThumbnail = getSelectedThumbnail();
            if (selectedThumbnail != null)
            {
                FocusedLayoutId = selectedThumbnail.LayoutId;
            }
        }

        private void resetFocusedItem()
        {
            // Clearing through the setter removes IsFocused from the focused thumbnail.
            FocusedLayoutId = UNDEFINED_SELECTED_LAYOUT_ID;
            _rollupPanel.Collapse();
        }

        private void processNavigateRight()
        {
            // Moves focus, not selection, one step forward with wrap-around; nothing is applied
            // until SelectGlobal.
            if (_layoutThumbnails.Count <= 1 || _focusedLayoutId == UNDEFINED_SELECTED_LAYOUT_ID)
            {
                return;
            }

            var focusedThumbnailIndex = getFocusedThumbnailIndex();
            var focusedThumbnail = getNextThumbnail(focusedThumbnailIndex);
            if (focusedThumbnail != null)
            {
                FocusedLayoutId = focusedThumbnail.LayoutId;
            }
        }

        private void processNavigateLeft()
        {
            // Mirrors processNavigateRight through getPreviousThumbnail; an index of 0 wraps focus
            // to the last thumbnail.
            if (_layoutThumbnails.Count <= 1 || _focusedLayoutId == UNDEFINED_SELECTED_LAYOUT_ID)
            {
                return;
            }

            var focusedThumbnailIndex = getFocusedThumbnailIndex();
            var focusedThumbnail = getPreviousThumbnail(focusedThumbnailIndex);
            if (focusedThumbnail == null)
            {
                return;
            }

            FocusedLayoutId = focusedThumbnail.LayoutId;
        }

        public override void Dispose()
        {
            // Repeated calls return early, so the hot-key handler is detached and the base is
            // disposed only once.
            if (IsDisposed)
            {
                return;
            }

            unsubscribeFromGlobalEvents();

            base.Dispose();
        }
    }
}
