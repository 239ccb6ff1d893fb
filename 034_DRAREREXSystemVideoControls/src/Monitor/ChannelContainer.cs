/*
 * Hosts the video channel cells of a monitor inside one widget and keeps several collections in
 * step: the ordered cell list, whose positions are the cell indexes used in events and in the
 * layout; the child collection used for drawing and hit testing; and the children the container
 * creates itself, which are stitching underlays and link buttons. Dragging one cell onto another
 * swaps them in the list, in their bounds and in the layout. A drop from elsewhere, or a focus
 * change while a camera name is on the clipboard, becomes a replacement request. SetLayout and
 * LayoutLinkedControls must be set before selection, drops or SetControlsVisibility run, because
 * those paths read both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.System.Video.Contracts.Renderers;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Video.Controls.Monitor
{
	/// <summary>
	/// Представляет контейнер для видеоканалов.
	/// </summary>
	public class ChannelContainer 
        : Widget, IChannelContainer
    {
        /// <summary>
        /// Draws the highlight for PossibleFixingCellBounds in OnDraw. The constructor rejects
        /// null, so the null-conditional call there never skips drawing.
        /// </summary>
        private readonly IPossibleFixingCellBoundsRenderer _fixingCellBoundsRenderer;

        /// <summary>
        /// Скин для кнопки связывания по горизонтали.
        /// </summary>
        public const string LINK_HORIZONTAL_BUTTON_SKIN_ID = "E1AAF606-BAAC-49D6-A721-28B5A0DD0AB7";

        /// <summary>
        /// Скин для кнопки связывания по вертикали.
        /// </summary>
        public const string LINK_VERTICAL_BUTTON_SKIN_ID = "5C71BBC5-5745-4737-AB4E-F8B1DDB254F6";

        /// <summary>
        /// Cells in layout order, so a cell's position here is the index sent in ControlReplaced,
        /// ChannelIndexChanged and SwapCells. The base Controls collection also holds the
        /// substrate, the underlays and the link buttons, which is why the two lists are kept
        /// apart.
        /// </summary>
        private readonly IList<ISelectableControl> _controls;
        private readonly IBusinessLayerProvider _businessProvider;
	    private readonly ISubstrate _substrate;
        /// <summary>
        /// Set only by SetLayout. SelectControl and the cell-swap path read it without a null
        /// check.
        /// </summary>
        private IXKratorLayout _xkLayout;
        private readonly IUIControlsFactory _controlsFactory;
        /// <summary>
        /// Buttons shown around the selected cell while the editing substrate is visible. They are
        /// rebuilt from scratch on each selection change and on each swap.
        /// </summary>
        private readonly IList<ICompositeBackgroundButton> _linkButtons;
        /// <summary>
        /// One underlay per stitched channel group; an underlay's position in this list becomes its
        /// StitchingId.
        /// </summary>
        private readonly List<IStitchedVideoUnderlay> _stitchingUnderlays;
        /// <summary>
        /// Once set by Dispose, DeselectControl no longer returns early, so a selection and its
        /// link buttons are still cleared while the business domain is down.
        /// </summary>
        private bool _isDisposing;

        /// <summary>
        /// Возвращает или устанавливает расположение клетки, в которую можно вставить выбранный монитор вручную.
        /// </summary>
        public Rectangle PossibleFixingCellBounds { get; set; }

        /// <summary>
        /// Инициализирует новый экземпляр класса, представляющего контейнер для видеоканалов.
        /// </summary>
        public ChannelContainer(ISubstrate substrate, 
            IPossibleFixingCellBoundsRenderer fixingCellBoundsRenderer,
            IGraphicControlRenderer renderer,
            IUIControlsFactory factory)
            : base(renderer, factory.LayerFactory)
        {
            // The business provider comes from the service locator, not from the constructor
            // arguments. It is read later for the domain-alive and connection checks and for the
            // list of available cameras.
            _businessProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
            _linkButtons = new List<ICompositeBackgroundButton>();
            _stitchingUnderlays = new List<IStitchedVideoUnderlay>();
            _controlsFactory = factory;
            // Cells draw on the video layer, while link buttons are put on the separate video
            // elements layer in createLinkButton.
            Layer = factory.LayerFactory.GetVideoLayer();

            _substrate = _substrate = substrate.ArgumentNotNull(nameof(substrate));
            _fixingCellBoundsRenderer = fixingCellBoundsRenderer.ArgumentNotNull(nameof(fixingCellBoundsRenderer));

            _controls = new List<ISelectableControl>();
            // The substrate is the first child. SelectControl later brings it to the front and
            // then the selected cell above it.
            Controls.Add(_substrate);
        }

		/// <summary>
		/// Возникает, когда запрошена замена контрола.
		/// </summary>
		public event DataEventHandler<Pair<int, object>> ControlReplaceRequest;

		/// <summary>
		/// Возникает, когда контрол заменён.
		/// </summary>
		public event DataEventHandler<int> ControlReplaced;

		/// <summary>
		/// Возникает, когда поменялись местами камеры.
		/// </summary>
		public event DataEventHandler<Pair<int, int>> ChannelIndexChanged;

		/// <summary>
		/// Возникает, когда выбранный контрол изменился
		/// </summary>
		public event EventHandler SelectedControlChanged;

		/// <summary>
		/// Возникает, когда изменился вид расположения контролов.
		/// </summary>
		public event DataEventHandler<IXKratorLayout> LayoutChanged;

        /// <summary>
        /// Возникает, когда видимые границы контролла изменились.
        /// </summary>
        public event DataEventHandler<ISelectableControl> ControlVisibleBoundsChanged;

        /// <summary>
        /// Возвращает текущий выбранный контрол.
        /// </summary>
        public ISelectableControl SelectedControl { get; private set; }

        #region ContainerLayoutLinkedControls

        private ILayoutLinkedControls _layoutLinkedControls;

        /// <summary>
        /// Возвращает объект для привязки контролов.
        /// </summary>
        public ILayoutLinkedControls LayoutLinkedControls
        {
            get { return _layoutLinkedControls; }
            set
            {
                _layoutLinkedControls = value;
                // Each assignment subscribes to the new object, so any change in its
                // stitched-channel groups rebuilds the underlays through adjustVideoFrameStitching
                // with search mode off.
                _layoutLinkedControls.StitchedChannelsListChanged += layoutLinkedControls_StitchedChannelsListChanged;
            }
        }

        private void layoutLinkedControls_StitchedChannelsListChanged(object sender, EventArgs e)
        {
            // Search mode is not tracked here, so a change in the groups always restores one
            // underlay per group.
            adjustVideoFrameStitching(false);
        }

        #endregion //ContainerLayoutLinkedControls

        /// <summary>
        /// Gets enumeration of stitching underlying substrates.
        /// </summary>
        public IEnumerable<IStitchedVideoUnderlay> StitchingUnderlays =>
            _stitchingUnderlays;

        #region IGraphicControl members

        /// <summary>
        /// Освобождает графический контрол ото всех ресурсов.
        /// </summary>
		public override void Dispose()
        {
	        _isDisposing = true;
            // The flag is raised before base disposal so that any DeselectControl call made during
            // teardown runs in full.
            base.Dispose();
        }

        #endregion //IGraphicControl members

        #region IChannelContainer members

        /// <summary>
        /// Same as AddControl but at a chosen position. List.Insert throws
        /// ArgumentOutOfRangeException unless position is between 0 and Count, and cells after it
        /// shift up by one index.
        /// </summary>
        public void InsertControl(ISelectableControl control, int position)
        {
            Controls.Add(control);
            _controls.Insert(position, control);
            subscribeToControlEvents(control);
        }

        /// <summary>
        /// Выставляет видимость контролам.
        /// </summary>
        /// <param name="isVisible">Показывать или не показывать контролы.</param>
        /// <param name="isSearchingMode">Флаг, находимся ли мы в режиме поиска.</param>
        public void SetControlsVisibility(bool isVisible, bool isSearchingMode)
        {
            foreach (var control in _controls)
            {
                // In search mode only the selected cells stay visible and isVisible is ignored;
                // otherwise every cell takes isVisible.
                control.IsVisible = isSearchingMode ? control.IsSelected : isVisible;

                // The drag handlers are removed before they are added again. Cells already got
                // them in subscribeToControlEvents, so without this step each call would add
                // another copy and a drop would be handled several times.
                control.DragDrop -= control_DragDrop;
                control.DragEnter -= control_DragEnter;
                control.DragLeave -= control_DragLeave;

                // In search mode the cells stay without drag handlers until a later call with
                // isSearchingMode false adds them back.
                if (isSearchingMode)
                {
                    continue;
                }

                control.DragDrop += control_DragDrop;
                control.DragEnter += control_DragEnter;
                control.DragLeave += control_DragLeave;
            }

            // In search mode an empty group list is passed on, which disposes every stitching
            // underlay; leaving search mode creates them again from LayoutLinkedControls.
            adjustVideoFrameStitching(isSearchingMode);
        }

        /// <summary>
        /// Выбирает контрол.
        /// </summary>
        /// <param name="control">Выбираемый контрол.</param>
        public void SelectControl(ISelectableControl control)
        {
			// The old selection and its link buttons are cleared in any case. Buttons are then only
			// rebuilt when the new cell passes the checks below. A cell that is hidden by the
			// current layout is never selected, and neither is one that is not a child of this
			// container; then the deselection itself raises SelectedControlChanged.
			bool canSelect = control != null
			                 && Controls.Contains(control)
			                 && !_xkLayout.GetCurrentHiddenIndexes().Contains(GetIndex(control));
			// Passing canSelect as reselect suppresses the extra SelectedControlChanged from the
			// deselection when a new selection follows; the event is then raised once below.
			DeselectControl(canSelect);
            if (!canSelect)
            {
                return;
            }

            control.IsSelected = true;

            // The substrate goes above the other cells first and the selected cell above it, so
            // the selected cell is drawn on top.
            Controls.BringToFront(_substrate);
            Controls.BringToFront(control);

	        SelectedControl = control;
			onSelectedControlChanged();
            // Buttons are created only after SelectedControl is set, because createLinkButton and
            // the positioning code measure against it.
            createLinkButtons();
        }

        /// <summary>
        /// Выбирает контрол.
        /// </summary>
        /// <param name="index">Индекс выбираемого контрола.</param>
        public void SelectControlBy(Int32 index)
        {
            // An out-of-range index yields null, which SelectControl treats as a plain
            // deselection.
            var control = GetControlBy(index);
            SelectControl(control);
        }

        /// <summary>
        /// Очищает коллекцию вложенных контролов.
        /// </summary>
        public void Clear()
        {
            // Deselecting first lets RemoveControl skip its own deselection for every cell.
            DeselectControl();

            // The loop uses a buffered iterator because RemoveControl removes from this same list.
            foreach (var control in _controls.CreateBufferedIterator())
            {
                RemoveControl(control);
            }
        }

        /// <summary>
        /// Снимает выделение с контрола.
        /// </summary>
        public void DeselectControl(bool reselect = false)
        {
	        // When not disposing, the method does nothing with no selection, with a dead domain or
	        // with a broken host connection; in those cases even the link buttons stay in place.
	        if ((! _isDisposing) && ((SelectedControl == null) 
                    || ! _businessProvider.IsDomainAlive
                    || _businessProvider.IsConnectionToHostBroken))
	        {
		        return;
	        }

            if (SelectedControl != null)
            {
                SelectedControl.IsSelected = false;
                SelectedControl = null;

                // reselect is true only when SelectControl is about to select another cell, which
                // raises the change event itself.
                if (!reselect)
                {
                    onSelectedControlChanged();
                }
            }


            // Link buttons are removed on every call that gets past the first check, even if
            // nothing was selected.
            deleteLinkButtons();
        }

        /// <summary>
        /// Возвращает контрол по индексу.
        /// </summary>
        /// <param name="index">Индекс результирующего контрола.</param>
        /// <returns></returns>
        public ISelectableControl GetControlBy(Int32 index)
        {
            // Indexes outside 0..Count-1, negatives included, give null instead of throwing.
            if (0 <= index && index < _controls.Count)
            {
                return _controls[index];
            }

            return null;
        }

        /// <summary>
        /// Возвращает вложенные контролы.
        /// </summary>
        public IEnumerable<ISelectableControl> SelectableControls
        {
            get { return _controls; }
        }
        #endregion //IChannelContainer members

        /// <summary>
        /// Возвращает индекс клетки.
        /// </summary>
        /// <param name="control">Элемент от которого нужно узнать индекс.</param>
        /// <returns>Индекс клетки.</returns>
        public Int32 GetIndex(ISelectableControl control)
		{
            if (control == null)
		    {
                // -1 is also what IndexOf returns for a cell that is not in the container, so
                // callers check for a negative value in both cases.
                return -1;
		    }

            return _controls.IndexOf(control);
        }

		/// <summary>
		/// Возвращает индекс выбранной клетки.
		/// </summary>
		/// <returns></returns>
		public Int32 GetSelectedControlIndex()
		{
			// Gives -1 when nothing is selected.
			return GetIndex(SelectedControl);
		}

		/// <summary>
		/// Устанавливает вид расположения клеток
		/// </summary>
		/// <param name="layout">Вид расположения клеток.</param>
		public void SetLayout(IXKratorLayout layout)
        {
            // A null layout is ignored, so the previous layout stays and LayoutChanged is not
            // raised.
            if (layout == null)
            {
                return;
            }

            // The same object is stored twice: as the base Layout and as the typed field used for
            // hidden indexes and cell swaps.
            base.Layout = layout;
            _xkLayout = layout;
            onLayoutChanged();
        }

        /// <summary>
        /// Добавляет контрол в коллекцию вложенных контролов.
        /// </summary>
        /// <param name="control">Добавляемый контрол.</param>
        public void AddControl(ISelectableControl control)
        {
            Controls.Add(control);
            _controls.Add(control);
            // New cells get every handler at once, the drag handlers included, so a cell added
            // during search mode accepts drops until the next SetControlsVisibility call.
            subscribeToControlEvents(control);
        }

        /// <summary>
        /// Удаляет контрол из коллекции вложенных контролов.
        /// </summary>
        /// <param name="control">Удаляемый контрол.</param>
        public void RemoveControl(ISelectableControl control)
        {
	        // The selection is dropped before the cell leaves the collections, so SelectedControl
	        // never points to a removed cell.
	        if (SelectedControl == control)
	        {
				DeselectControl();
	        }

            unsubscribeControlEvents(control);
            Controls.Remove(control);
            _controls.Remove(control);
        }

        /// <summary>
        /// Возвращает перечисление контролов.
        /// </summary>
        public override IEnumerable<ILayoutableControl> GetLayoutableControls()
        {
            return _controls;
        }

        /// <summary>
        /// Возвращает контрол по индексу.
        /// </summary>
        /// <param name="index">Индекс контрола.</param>
        public override ILayoutableControl GetLayoutableControl(int index)
        {
            // Unlike GetControlBy, this has no range check, and List indexing throws
            // ArgumentOutOfRangeException for a bad index.
            return _controls[index];
        }

        private void adjustVideoFrameStitching(bool isSearchingMode)
        {
            // Needs LayoutLinkedControls to be set whenever search mode is off.
            var stitchedChannels = isSearchingMode
                ? new List<List<IVideoChannel>>()
                : LayoutLinkedControls.StitchedChannelsList;
            // After this call the underlay count matches the group count, so indexing
            // stitchedChannels by stitchingId stays in range.
            ensureStitchersCapacity(stitchedChannels.Count);

            for (var stitchingId = 0; stitchingId < _stitchingUnderlays.Count; ++stitchingId)
            {
                var underlay = _stitchingUnderlays[stitchingId];
                // Ids are reassigned on each call because ensureStitchersCapacity removes
                // underlays from the front, which shifts the positions of those that remain.
                underlay.VideoStitching.StitchingId = stitchingId;
                underlay.VideoStitching.StitchedChannels = stitchedChannels[stitchingId];
            }
        }

        /// <summary>
        /// Frame positions are converted from each channel view's own coordinates into the
        /// coordinates of that view's parent before they are combined. The four helpers use Min and
        /// Max, which throw on an empty sequence, so every group that reaches here must hold at
        /// least one channel.
        /// </summary>
        private void setStitchingUnderlayBounds(IStitchedVideoUnderlay stitchingUnderlay)
        {
            var left = getStitcherLeft(stitchingUnderlay);
            var top = getStitcherTop(stitchingUnderlay);
            var right = getStitcherRight(stitchingUnderlay);
            var bottom = getStitcherBottom(stitchingUnderlay);

            ((ILayoutableControl) stitchingUnderlay).Bounds = Rectangle.FromLTRB(left, top, right, bottom);
            ((ILayoutItem)stitchingUnderlay).ValidateLayout();
        }

        /// <summary>
        /// Left edge is the smallest frame left. Example: frame A spans 0..100 horizontally and
        /// frame B spans 100..200, which gives left 0.
        /// </summary>
        private int getStitcherLeft(IStitchedVideoUnderlay stitcher)
        {
            return stitcher.VideoStitching.StitchedChannels
                .Select(ch => ch.View)
                .Min(view => ((IMouseSupport)view).ClientPointToParent(((ILayoutableControl)view.VideoFrame).Location).X);
        }

        /// <summary>
        /// Top takes the largest frame top. With frame A from 10 to 90 and frame B from 20 to 80,
        /// the result is 20, so the underlay covers only rows shared by all frames.
        /// </summary>
        private int getStitcherTop(IStitchedVideoUnderlay stitcher)
        {
            return stitcher.VideoStitching.StitchedChannels
                .Select(ch => ch.View)
                .Max(view => ((IMouseSupport)view).ClientPointToParent(((ILayoutableControl)view.VideoFrame).Location).Y);
        }

        /// <summary>
        /// Right is the largest frame right; for the A and B example this is 200, so horizontally
        /// the underlay covers every frame in the group.
        /// </summary>
        private int getStitcherRight(IStitchedVideoUnderlay stitcher)
        {
            return stitcher.VideoStitching.StitchedChannels
                .Select(ch => ch.View)
                .Max(view => ((IMouseSupport)view)
                .ClientPointToParent(new Point(((ILayoutableControl)view.VideoFrame).Bounds.Right, 0)).X);
        }

        /// <summary>
        /// Bottom takes the smallest frame bottom: 80 in the example, which gives
        /// Rectangle.FromLTRB(0, 20, 200, 80).
        /// </summary>
        private int getStitcherBottom(IStitchedVideoUnderlay stitcher)
        {
            return stitcher.VideoStitching.StitchedChannels
                .Select(ch => ch.View)
                .Min(view => ((IMouseSupport)view)
                .ClientPointToParent(new Point(0, ((ILayoutableControl)view.VideoFrame).Bounds.Bottom)).Y);
        }

        private void ensureStitchersCapacity(int stitchedChannelsListCount)
        {
            // New underlays go to the end of the list and to the back of the child order, so they
            // are drawn behind the cells.
            while (stitchedChannelsListCount > _stitchingUnderlays.Count)
            {
                var stitchingUnderlay = _controlsFactory.CreateStitchedVideoUnderlay();
                stitchingUnderlay.VideoStitching.VideoCropChanged += videoStitching_VideoCropChanged;
                stitchingUnderlay.VideoStitching.TransformChanged += videoStitching_TransformChanged;

                _stitchingUnderlays.Add(stitchingUnderlay);
                Controls.Add(stitchingUnderlay);
                Controls.SendToBack(stitchingUnderlay);
            }

            // Extra underlays are removed from the front. For example, with three underlays and
            // one group, the first two are unsubscribed and disposed, and the last one stays and
            // is given id 0.
            while (stitchedChannelsListCount < _stitchingUnderlays.Count)
            {
                var stitchingUnderlay = _stitchingUnderlays[0];
                stitchingUnderlay.VideoStitching.VideoCropChanged -= videoStitching_VideoCropChanged;
                stitchingUnderlay.VideoStitching.TransformChanged -= videoStitching_TransformChanged;
                _stitchingUnderlays.RemoveAt(0);
                Controls.Remove(stitchingUnderlay);
                stitchingUnderlay.Dispose();
            }
        }

        private void videoStitching_VideoCropChanged(object sender, EventArgs e)
        {
            // Each channel in the group gets the underlay's crop rectangle through
            // LayoutLinkedControls, so a crop made on the stitched underlay reaches every cell of
            // the group.
            var videoStitching = sender.As<IVideoStitching>();
            videoStitching
                .StitchedChannels
                .ForEach(ch => LayoutLinkedControls.ChangeCellVideoStitchingCrop(ch.View, videoStitching.CropRect));
        }

        private void videoStitching_TransformChanged(object sender, EventArgs e)
        {
            // The transform is read back from each channel's own frame stitching model, not from
            // the sender.
            sender.As<IVideoStitching>()
                .StitchedChannels
                .ForEach(ch => LayoutLinkedControls.ChangeCellVideoStitchingTransform(ch.View, ch.View.VideoFrame.StitchingModel.Transform));
        }

        /// <summary>
        /// Проверяет расположение вложенных контролов и выставляет границы подложек склейки.
        /// </summary>
        protected override void ValidateLayoutOfChildren()
        {
            IGraphicControl currentControl = null;
            try
            {
                // Each cell in the ordered list is validated, leaving out the stitching underlays,
                // which get their bounds afterwards.
                foreach (var control in _controls.Cast<IGraphicControl>().Except(_stitchingUnderlays.Cast<IGraphicControl>()))
                {
                    currentControl = control;
                    ((ILayoutItem)control).ValidateLayout();
                }
            }
            catch (Exception e)
            {
                // An exception ends validation of the remaining cells. It is logged with the name
                // and type of the cell that failed, and nothing is logged if the first cast fails
                // before a cell is reached.
                if (currentControl != null)
                {
                    Log.Error(e, string.Format("Can't validate layout {0}, type {1}", ((ILayoutableControl)currentControl).Name, currentControl.GetType()));
                }
            }

            // Underlay bounds are set after the cells are validated, because they are computed
            // from the cells' frame positions.
            foreach (var stitchingUnderlay in _stitchingUnderlays)
            {
                setStitchingUnderlayBounds(stitchingUnderlay);
            }
        }

        /// <summary>
        /// Обрабатывает изменение отступов.
        /// </summary>
        protected override void OnPaddingChanged()
        {
            base.OnPaddingChanged();
            // The link buttons sit on the video elements layer, so that layer is redrawn when
            // padding changes.
            LayerFactory.GetVideoElementsLayer().Invalidate();
        }

        private void swapControls(ISelectableControl firstControl, ISelectableControl secondControl)
        {
            // Swapping a cell with itself changes nothing and raises nothing.
            if (firstControl == secondControl)
            {
                return;
            }
            if (!_controls.Contains(firstControl) || !_controls.Contains(secondControl))
            {
                Log.Error("Trying swap controls not in collection.");
                return;
            }

            int firstIndex = _controls.IndexOf(firstControl);
            int secondIndex = _controls.IndexOf(secondControl);
            // isReverse is true when the first cell comes earlier in the list. Both branches
            // insert at the lower index first, so the higher index is correct once both cells are
            // back in place.
            bool isReverse = firstIndex < secondIndex;

            _controls.Remove(firstControl);
            _controls.Remove(secondControl);

            if (isReverse)
            {
                // Example: in [A,B,C,D,E], swapping B (1) with D (3) removes both, giving [A,C,E],
                // then inserts D at 1 and B at 3, giving [A,D,C,B,E].
                _controls.Insert(firstIndex, secondControl);
                _controls.Insert(secondIndex, firstControl);
            }
            else
            {
                _controls.Insert(secondIndex, firstControl);
                _controls.Insert(firstIndex, secondControl);
            }
        }

        /// <summary>
        /// Visible-bounds changes come through LocationChanged, SizeChanged and PaddingChanged;
        /// focus changes drive selection and clipboard placement.
        /// </summary>
        private void subscribeToControlEvents(ISelectableControl control)
        {
            control.DragEnter += control_DragEnter;
            control.DragLeave += control_DragLeave;
            control.DragDrop += control_DragDrop;
            control.ContainsFocusChanged += control_ContainsFocusChanged;
            control.LocationChanged += control_LocationChanged;
            control.SizeChanged += control_SizeChanged;
            control.PaddingChanged += control_PaddingChanged;
        }

        private void unsubscribeControlEvents(ISelectableControl control)
        {
            control.DragEnter -= control_DragEnter;
            control.DragLeave -= control_DragLeave;
            control.DragDrop -= control_DragDrop;
            control.ContainsFocusChanged -= control_ContainsFocusChanged;
            control.LocationChanged -= control_LocationChanged;
            control.SizeChanged -= control_SizeChanged;
            control.PaddingChanged -= control_PaddingChanged;
        }

        private void control_PaddingChanged(object sender, EventArgs e)
        {
            // All three bounds handlers share one path, which repositions the link buttons and
            // then raises ControlVisibleBoundsChanged.
            onControlVisibleBoundsChanged(sender as ISelectableControl);
        }

        private void control_SizeChanged(object sender, EventArgs e)
        {
            onControlVisibleBoundsChanged(sender as ISelectableControl);
        }

        private void control_LocationChanged(object sender, EventArgs e)
        {
            onControlVisibleBoundsChanged(sender as ISelectableControl);
        }

        private void control_DragEnter(object sender, DragEventArgs e)
        {
            // Only channel views show the hover image; other cells ignore drag enter and leave.
            var view = sender as IVideoChannelView;
            if (view == null)
            {
                return;
            }

            view.VideoFrame.SetHoveredBackgroundImage(true);
        }

        private void control_DragLeave(object sender, DragEventArgs e)
        {
            var view = sender as IVideoChannelView;
            if (view == null)
            {
                return;
            }

            view.VideoFrame.SetHoveredBackgroundImage(false);
        }

        private void control_DragDrop(object sender, DragEventArgs e)
        {
            var view = sender as IVideoChannelView;
            // The hover image is cleared first, whatever the drop turns into.
            view?.VideoFrame.SetHoveredBackgroundImage(false);

            if (sender is ISelectableControl control)
            {
                // A drag source that is not a cell counts as outside data. The DragEventArgs
                // itself goes out as the replacement data, and ControlReplaced follows at once for
                // the same index.
                var drag = e.DragSource as ISelectableControl;
                if (drag == null)
                {
                    var cellIndex = GetIndex(control);
                    onControlReplaceRequest(cellIndex, e);
                    onControlReplaced(cellIndex);
                    return;
                }

                var oldIndex = GetIndex(drag);
                var newIndex = GetIndex(control);

                // A drag from a cell of another container gives -1 and is ignored.
                if (oldIndex < 0 || newIndex < 0)
                {
                    return;
                }

                swapControls(drag, control);

                var dragLocation = drag.Location;
                var dragSize = drag.Size;
                var location = control.Location;
                var size = control.Size;

                // The two cells trade bounds directly, so they show in each other's place before
                // the layout runs again.
                drag.SetBounds(location.X, location.Y, size.Width, size.Height);
                control.SetBounds(dragLocation.X, dragLocation.Y, dragSize.Width, dragSize.Height);

                // The layout's cells are swapped with the indexes from before the list swap, which
                // are the same two positions.
                _xkLayout.SwapCells(oldIndex, newIndex);

                onControlReplaced(oldIndex);
                onControlReplaced(newIndex);
                CallHelper.Call(ChannelIndexChanged, this, new Pair<int, int>(oldIndex, newIndex));


                // SelectedControlChanged is raised even though the selection is the same object,
                // because its index may have changed; the link buttons are rebuilt for the same
                // reason.
                onSelectedControlChanged();

                deleteLinkButtons();
                createLinkButtons();
            }
        }

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            base.OnDraw(graphics, selector);

            // Rectangle.Empty means no cell is offered for manual fixing, and nothing extra is
            // drawn.
            if (PossibleFixingCellBounds != Rectangle.Empty)
            {
                _fixingCellBoundsRenderer?.Draw(PossibleFixingCellBounds);
            }
        }

        /// <summary>
        /// Обрабатывает событие, возникающее, когда указатель мыши находится над графическим контролом, и пользователь нажимает кнопку мыши.
        /// </summary>
        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            base.ProcessMouseDown(e);
            // After the base handling, the event is marked as trapped when it falls on a visible,
            // enabled child. The same rule holds for the other mouse handlers below.
            trapMouseIfOverChild(e);
        }

        /// <summary>
        /// Обрабатывает событие, возникающее в момент, когда указатель мыши находится над графическим контролом, и пользователь отпускает кнопку мыши.
        /// </summary>
        public override void ProcessMouseUp(ChainedMouseEventArgs e)
        {
            base.ProcessMouseUp(e);
            trapMouseIfOverChild(e);
        }

        /// <summary>
        /// Обрабатывает событие, возникающее в момент, когда указатель мыши перемещается над графическим контролом.
        /// </summary>
        public override void ProcessMouseMove(ChainedMouseEventArgs e)
        {
            base.ProcessMouseMove(e);
            trapMouseIfOverChild(e);

        }

        public override void ProcessMouseWheel(ChainedMouseEventArgs e)
        {
            base.ProcessMouseWheel(e);
            trapMouseIfOverChild(e);
        }

        private void control_ContainsFocusChanged(object sender, EventArgs e)
        {
            var control = sender as ISelectableControl;
            // Only a cell that gains focus and is not already selected is handled here, so losing
            // focus or refocusing the selected cell does nothing.
            if (control == null || !control.ContainsFocus || control == SelectedControl)
            {
                return;
            }

            var clipboard = DependencyInjector.ServiceLocator.GetInstance<IClipboardManager>();
            // Clipboard text is read and cleared on each such focus change, so a camera name is
            // used at most once, even when it matches no camera.
            var cameraName = clipboard.GetAndCleanText();
            if (!cameraName.IsNullOrEmpty())
            {
                var cameras = _businessProvider.GetAvailableCameraAdapters();
                var cameraToPlace = cameras.FirstOrDefault(cam => cam.Name == cameraName);
                if (cameraToPlace != null)
                {
                    // A matching camera is placed into the focused cell instead of selecting it.
                    replaceCamera(control, cameraToPlace);
                    return;
                }
            }
            Log.Debug("Control focused and selected.");
            SelectControl(control);
        }

        public void FreeControlPlace(ISelectableControl sender)
        {
            // Freeing a cell is a replacement with the shared null camera adapter.
            replaceCamera(sender, BusinessLayer.LogicalObjects.NullCameraAdapter.Instance);
        }

        private void replaceCamera(ISelectableControl sender, ICameraAdapter newCamera)
        {
            var index = GetIndex(sender);

            // The camera is wrapped in a DragEventArgs, so ControlReplaceRequest handlers get the
            // same data shape as for a drop. A cell not in the container gives index -1.
            onControlReplaceRequest(index, new DragEventArgs(Point.Empty, newCamera, null));
            onControlReplaced(index);
        }

        private void onLayoutChanged()
        {
            CallHelper.Call(LayoutChanged, this, _xkLayout);
        }

        private void onControlVisibleBoundsChanged(ISelectableControl ctrl)
        {
            // Buttons are moved before listeners hear about the new bounds.
            recalculatePositionsForButtons();

            CallHelper.Call(ControlVisibleBoundsChanged, this, ctrl);
        }

        private void onSelectedControlChanged()
        {
            CallHelper.Call(SelectedControlChanged, this);
        }

        private void onControlReplaceRequest(int index, object newControlData)
        {
            CallHelper.Call(ControlReplaceRequest, this, new Pair<int, object>(index, newControlData));
        }

        private void onControlReplaced(int index)
        {
            CallHelper.Call(ControlReplaced, this, index);
        }

        /// <summary>
        ///   Трэпит событие если координаты указателя находятся в видимой зоне ребёнка.
        /// </summary>
        /// <param name = "e">Аргументы события мыши.</param>
        private void trapMouseIfOverChild(ChainedMouseEventArgs e)
        {
            if (!e.Trapped)
            {
                // An event that is already trapped is left as it is.
                e.Trapped = childContainsPoint(e.Location);
            }
        }

        /// <summary>
        ///   Проверяет элементы управления списка на то содержат ли они координату.
        /// </summary>
        /// <param name = "point">Точка для проверки.</param>
        /// <returns>Истина, если точка находится внутри контрола, иначе - ложь.</returns>
        private bool childContainsPoint(Point point)
        {
            // The walk starts from the last child, but any visible and enabled child containing
            // the point gives true, so the order affects only when the loop stops.
            for (var i = Controls.Count - 1; i >= 0; i--)
            {
                var graphicControl = Controls[i];
                if (graphicControl.ContainsPoint(point) && graphicControl.IsVisible && graphicControl.IsEnabled)
                {
                    return true;
                }
            }

            return false;
        }

        #region Link Buttons creating

        private void createLinkButtons()
        {
            // Link buttons exist only in editing mode, which is read from the substrate's editing
            // part.
            if (SelectedControl == null || !_substrate.EditingModeSubstrate.IsVisible)
            {
                return;
            }

            // Cells near the selection but not yet linked get unchecked buttons, and linked cells
            // get checked ones.
            foreach (var control in LayoutLinkedControls.SelectedControlNearControls.Except(LayoutLinkedControls.SelectedControlLinkedControls))
            {
                _linkButtons.Add(createLinkButton(control, false));
            }
            foreach (var control in LayoutLinkedControls.SelectedControlLinkedControls)
            {
                _linkButtons.Add(createLinkButton(control, true));
            }
        }

        private void deleteLinkButtons()
        {
            // A buffered iterator is used because the loop removes items from this same list.
            foreach (var linkButton in _linkButtons.CreateBufferedIterator())
            {
                removeLinkButton(linkButton);
                _linkButtons.Remove(linkButton);
            }
        }

        private ICompositeBackgroundButton createLinkButton(ISelectableControl linkControl, bool isLink)
        {
            var linkDirection = LayoutLinkedControls.GetControlsRelativeLocation(linkControl, SelectedControl);
            var skinId = string.Empty;

            // Right-facing directions get the horizontal skin and up-down directions the vertical
            // one; for any other direction the skin stays string.Empty.
            switch (linkDirection)
            {
                case LinkDirection.DownRight:
                case LinkDirection.UpRight:
                    skinId = LINK_HORIZONTAL_BUTTON_SKIN_ID;
                    break;
                case LinkDirection.UpDown:
                case LinkDirection.DownUp:
                    skinId = LINK_VERTICAL_BUTTON_SKIN_ID;
                    break;
            }

            var button = _controlsFactory.CreateCompositeBackgroundButton(skinId);
            button.Click += linkButton_Click;
            button.Layer = _controlsFactory.LayerFactory.GetVideoElementsLayer();
            // The neighbouring cell is kept in Tag; positioning and LinkRequested read it back
            // from there.
            button.Tag = linkControl;
            button.SetCheck(isLink);
            button.ToolTipInfo.Title = isLink
                ? StringResources.VideoChannelSubstrate_UnlinkButton_ToolTipTitle
                : StringResources.VideoChannelSubstrate_LinkButton_ToolTipTitle;

            Controls.Add(button);
            // The button is added as a child before its position is set, which needs
            // SelectedControl and LayoutLinkedControls.
            setPositionForLinkButton(button);
            return button;
        }

        private void recalculatePositionsForButtons()
        {
            foreach (var linkButton in _linkButtons)
            {
                setPositionForLinkButton(linkButton);
            }
        }

        private void setPositionForLinkButton(ICompositeBackgroundButton linkButton)
        {
            if (SelectedControl == null)
            {
                return;
            }
            var control = linkButton.Tag as ISelectableControl;
            if (control == null)
            {
                return;
            }
            // Both right-facing directions use horizontal placement and both up-down directions
            // use vertical placement; for other directions the button keeps its current place.
            switch (LayoutLinkedControls.GetControlsRelativeLocation(control, SelectedControl))
            {
                case LinkDirection.DownRight:
                    setHorizontalLinkButtonPosition(linkButton);
                    break;
                case LinkDirection.UpRight:
                    setHorizontalLinkButtonPosition(linkButton);
                    break;
                case LinkDirection.UpDown:
                    setVerticalLinkButtonPosition(linkButton);
                    break;
                case LinkDirection.DownUp:
                    setVerticalLinkButtonPosition(linkButton);
                    break;
            }
        }

        private void setHorizontalLinkButtonPosition(ICompositeBackgroundButton linkButton)
        {
            var bounds = LayoutLinkedControlsHelper.GetBoundsBetweenControls(linkButton.Tag as ISelectableControl, SelectedControl);
            var buttonHeight = 32;
            var x = bounds.Left;
            // The button fills the width between the two cells and is 32 high, centred on the
            // bounds between them.
            var y = (bounds.Top + bounds.Bottom) / 2 - buttonHeight / 2;
            var ownCenter = (SelectedControl.Bounds.Bottom + SelectedControl.Bounds.Top) / 2 - buttonHeight/2;
            // When that centre falls within one button height of the selected cell's own centre,
            // the button moves down. Example: bounds 0..200 give y 84; the selected cell 0..180
            // gives ownCenter 74; 84 lies between 42 and 106, so y becomes 106.
            if (y > ownCenter - buttonHeight && y < ownCenter + buttonHeight)
            {
                y = ownCenter + buttonHeight;
            }

            linkButton.Location = new Point(x, y);
            linkButton.Size = new Size(bounds.Width, buttonHeight);
        }

        private void setVerticalLinkButtonPosition(ICompositeBackgroundButton linkButton)
        {
            var control = linkButton.Tag as ISelectableControl;
            if (control == null)
            {
                return;
            }

            // Same rule as horizontal placement, turned on its side: the button fills the height
            // between the cells, is 32 wide and moves right when it is too close to the selected
            // cell's horizontal centre.
            var bounds = LayoutLinkedControlsHelper.GetBoundsBetweenControls(control, SelectedControl);
            var buttonWidth = 32;
            var x = (bounds.Left + bounds.Right) / 2 - buttonWidth / 2;
            var y = bounds.Top;
            var ownCenter = (SelectedControl.Bounds.Right + SelectedControl.Bounds.Left) / 2 - buttonWidth / 2;
            if (x > ownCenter - buttonWidth && x < ownCenter + buttonWidth)
            {
                x = ownCenter + buttonWidth;
            }

            linkButton.Location = new Point(x, y);
            linkButton.Size = new Size(buttonWidth, bounds.Height);
        }

        private void removeLinkButton(ICompositeBackgroundButton button)
        {
            button.Click -= linkButton_Click;
            // Removing the handler first means a removed button can no longer send LinkRequested.
            Controls.Remove(button);
        }

        private void linkButton_Click(object sender, EventArgs e)
        {
            var button = sender as ICompositeBackgroundButton;
            if (button == null)
            {
                return;
            }

            // The check state and tooltip are flipped here before LayoutLinkedControls is told, so
            // the button shows the new link state right away.
            button.SetCheck(!button.IsChecked);
            button.ToolTipInfo.Title = button.IsChecked
                ? StringResources.VideoChannelSubstrate_UnlinkButton_ToolTipTitle
                : StringResources.VideoChannelSubstrate_LinkButton_ToolTipTitle;
            LayoutLinkedControls.LinkRequested(button.Tag as ISelectableControl);
            // Buttons are repositioned after the request, in case linking changed the bounds they
            // are measured from.
            recalculatePositionsForButtons();
        }

        #endregion // Link Buttons creating
    }
}
