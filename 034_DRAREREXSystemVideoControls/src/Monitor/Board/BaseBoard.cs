/*
 * Provides a base board widget that owns a title, a view state and an animated loading image
 * pinned to its top-left corner by a spring layout, raising an event when the title or view state
 * changes. The image and the layout are set up inside the base constructors, so derived boards can
 * use the protected SpringLayout from their own constructor bodies. IsLoadingInProgress drives the
 * image's visibility and animation together, and visibility and parent changes re-sync them with
 * the stored flag.
 */
namespace DRAREREX.System.Video.Controls.Monitor.Board
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Drawing;
	using BusinessLayer.Contracts.LogicalObjects.BoardParams;
	using Framework.UI.Contracts.Factories;
	using Framework.UI.Contracts.GraphicControls;
	using Framework.UI.Contracts.GraphicControls.Widget;
	using Framework.UI.Contracts.GraphicControls.ImageBox;
	using Framework.UI.Contracts.LayoutManager;
	using Framework.UI.Layouts;
	using Framework.UI.GraphicControls.Widget;
	using Framework.Utility;
	using Video.Contracts.Controls.Monitor.Board;

	/// <summary>
    /// Базовый класс бордов. Содержит в себе индикатор загрузки.
    /// </summary>
    public class BaseBoard : Widget, IBaseBoard
	{
		private readonly Size MIN_SIZE_FOR_BUTTON_VISIBILITY = new Size(0, 0);
		
		/// <summary>
		/// Animated image shown while loading; its IsVisible is what the IsLoadingInProgress setter
		/// compares against, and its VisibleChanged event feeds OnLoadingLogoVisibilityChanged.
		/// </summary>
		private IImageBox _loadingImage;
		
		private string _boardTitle;

		/// <summary>
		/// Requested loading flag, kept apart from the image visibility so OnVisibleChanged can
		/// re-apply the latest request.
		/// </summary>
		private bool _isLoadingInProgress;
		
		/// <summary>
		/// Assigned as the board's Layout in initBaseControls; protected so derived boards can add
		/// constraints for their own controls beside the loading image.
		/// </summary>
		protected SpringLayout SpringLayout;

		/// <summary>
        /// Инициализирует новый экземпляр класса <see cref="BaseBoard"/>.
        /// </summary>
        /// <param name="renderer">Отрисовщик борда.</param>
        /// <param name="controlsFactory">Фабрика графических контролов.</param>
		public BaseBoard(IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory)
            : base(renderer, controlsFactory.LayerFactory)
        {
	        initBaseControls(controlsFactory);
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="BaseBoard"/>.
        /// </summary>
        /// <param name="skinId">Идентификатор используемого скина.</param>
        /// <param name="renderer">Отрисовщик борда.</param>
        /// <param name="controlsFactory">Фабрика графических контролов.</param>
		protected BaseBoard(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory)
        :base(skinId, renderer, controlsFactory.LayerFactory)
        {
	        initBaseControls(controlsFactory);
        }

        public event DataEventHandler<BoardViewState> ViewStateChanged;

        public event EventHandler BoardTitleChanged;

		/// <summary>
		/// Текущий заголовок борда.
		/// </summary>
		public string BoardTitle
        {
			get
            {
				return _boardTitle;
            }
			set
            {
                // BoardTitleChanged is raised, with the board as sender, only when the text really
                // changes; assigning the same string again is silent.
                if (_boardTitle != value)
				{
					_boardTitle = value;

					CallHelper.Call(BoardTitleChanged, this);
				}
            }
        }

        /// <summary>
        /// SwitchState writes through this virtual property, so an override also sees changes made
        /// by SwitchState.
        /// </summary>
        public virtual BoardViewState ViewState { get; set; }

		public bool IsLoadingInProgress
		{
			get
			{
				return _isLoadingInProgress;
			}

			set
			{
				// The flag is stored even when the image already matches it, so a later
				// OnVisibleChanged re-applies the newest request.
				_isLoadingInProgress = value;

				// Leaves the image untouched when it already shows the requested state.
				if (_loadingImage.IsVisible == value)
				{
					return;
				}

				// Visibility and animation are switched together, so this setter never leaves a
				// hidden image animating.
				_loadingImage.IsVisible = value;
				_loadingImage.IsAnimationActive = value;
			}
		}

		/// <summary>
		/// Возможность закрыть борд.
		/// </summary>
		public virtual bool AllowClose => false;

		/// <summary>
		/// Минимальные значения высоты и ширины при которых отображаются кнопки.
		/// </summary>
		public virtual Size MinimalSizeToShowButtons => MIN_SIZE_FOR_BUTTON_VISIBILITY;

		public virtual void SwitchState(BoardViewState newState)
		{
			// Same state is a no-op: no assignment and no ViewStateChanged.
			if (newState == ViewState)
			{
				return;
			}

			// State is stored before the event is raised, so handlers that read ViewState see
			// newState.
			ViewState = newState;
			CallHelper.Call(ViewStateChanged, this, newState);
		}

		/// <summary>
		/// Builds a fresh list of all three states on each call; virtual so a derived board can
		/// narrow the choice.
		/// </summary>
		public virtual IEnumerable<BoardViewState> GetAllowedBoardViewStates()
		{
			return new List<BoardViewState>
					   {
						   BoardViewState.Minimized,
						   BoardViewState.Maximized,
						   BoardViewState.Full,
					   };
		}

		protected override void OnParentChanged(IWidget e)
		{
			base.OnParentChanged(e);
			// After re-parenting, the animation flag is re-aligned with the image's current
			// visibility.
			_loadingImage.IsAnimationActive = _loadingImage.IsVisible;
		}
		
		/// <summary>
		/// Empty hook called whenever the loading image's visibility changes; derived boards may
		/// override it.
		/// </summary>
		protected virtual void OnLoadingLogoVisibilityChanged()
		{
		}

		protected override void OnVisibleChanged()
		{
			base.OnVisibleChanged();

			// Re-applies the stored flag through the setter, which only touches the image when its
			// visibility differs from the flag.
			IsLoadingInProgress = _isLoadingInProgress;

			if (IsVisible)
			{
				// Redraws only when the board becomes visible.
				Invalidate();
			}
		}

		/// <summary>
		/// The image must exist and be in Controls before setConstraints references it in the
		/// SpringLayout.
		/// </summary>
		private void initBaseControls(IGraphicControlsFactory controlsFactory)
		{
			_loadingImage = controlsFactory.CreateAnimatedImageBox("{5310A601-899A-4C7B-8FE2-A2675FCF9E33}");
			_loadingImage.Layer = LayerFactory.GetVideoElementsLayer();
			// Starts hidden, matching the default false of _isLoadingInProgress.
			_loadingImage.IsVisible = false;
			Controls.Add(_loadingImage);
			_loadingImage.VisibleChanged += loadingImage_VisibleChanged;

			Layout = SpringLayout = new SpringLayout();
			setConstraints();
		}

		private void loadingImage_VisibleChanged(object sender, EventArgs e)
		{
			OnLoadingLogoVisibilityChanged();
		}

		private void setConstraints()
		{
			// Pins the image's left and top edges to the board's with zero offset; no right or
			// bottom constraints are set.
			SpringLayout.SetConstraint(Edge.Left, _loadingImage, 0, Edge.Left, this);
			SpringLayout.SetConstraint(Edge.Top, _loadingImage, 0, Edge.Top, this);
		}
	}
}
