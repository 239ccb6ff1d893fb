using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using static DRAREREX.Framework.UI.GraphicControls.UniversalControls.Styles;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using static DRAREREX.Framework.Utility.CallHelper;
using TextRenderer = System.Windows.Forms.TextRenderer;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment
{
    using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
    /// <summary>
    /// Компонент описывает диалоговое окно комментариев
    /// </summary>
    public class CommentDialog : Widget.Widget, ICommentDialog
    {
        /// <summary>
        /// Отклонение положения бегунка в пикселях
        /// </summary>
        private const int DELTA = 10;
        private const float MIN_COMMENT_ALPHA = 40F;
        private const float MAX_COMMENT_ALPHA = 255F;
        private const float DIFF_ALPHA = MAX_COMMENT_ALPHA - MIN_COMMENT_ALPHA;
        /// <summary>
        /// Высота окна элемента закладки
        /// </summary>
        private const int ITEM_HEIGHT = 20;
        ///высота панели точек
        private const int MASKPANEL_HEIGHT = 60;
        ///высота панели с выбором роли
        private const int COMBO_HEIGHT = 26;

        public const string HEADER_SKIN_ID = "{F5CC55CF-705B-4B95-AB88-ADD672C19A06}";
        public const string HEADER_LABEL_SKIN_ID = "{DB8B5CD1-05F3-47F0-8504-92648469F0D9}";
        public const string HEADER_ICON_SKIN_ID = "{E5ECF763-CB25-4F0F-9A11-BFB98755DD77}";
        public const string RUNNER_BUTTON_SKIN_ID = "{4B12C1DB-1330-4F01-885C-7452399ED89D}";
        public const string POINT_BUTTON_SKIN_ID = "{FBA1839D-ED40-4B53-8E55-3D073CE2E068}";
        public const string ELLIPS_BUTTON_SKIN_ID = "{509306AD-598E-4BBE-933B-128F54C0DABA}";
        public const string SQUARE_BUTTON_SKIN_ID = "{18424BED-A9D6-4DC8-B073-E157F0D916F8}";
        public const string MASK_ELLIPS_BUTTON_SKIN_ID = "{3BF40003-DB0F-4780-AC01-D4C5E960AAB6}";
        public const string MASK_SQUARE_BUTTON_SKIN_ID = "{1E685385-43CE-470C-AF56-44E0C30A6E78}";
        public const string REMOVE_BUTTON_SKIN_ID = "{18991444-C8A8-4FBE-874D-2008BD4891B1}";
        public const string BACKGROUND_WIDGET_SKIN_ID = "{1C35E76E-5E05-4AAD-9685-93FD122128EC}";
        public const string SCROLL_PANEL_SKIN_ID = "{F7813973-1A24-43FB-859E-408B758ABC77}";
        #region Fields
        private readonly IGraphicControlsFactory _factory;
        // header
        private IImageBox _headerIcon;
        private ILabel _headerLabel;
        // center
        private IWidget _backgroundWidget;
        private TextBox _textbox;
        private readonly SpringLayout _layout;
        // bottom part
        private ICompositeBackgroundButton _saveButton;
        // header
        private ISimpleButton _closeButton;
        private ISimpleButton _runnerButton;
        private int _mouseDownLocation;
        private ILabel _timePointsHeaderLabel;
        private IScrollPanel _timePointsPanel;
        private ISimpleButton _addTimePointButton;
        private Label _removeHeaderLabel;
        private CheckBox _protectCheckBox;
        private CheckBox _allCheckBox;
        private CheckBox _confidentionalCheckBox = new CheckBox("Button.CheckBox");

        private ILabel _roleLabel;
        private ICombobox _roleCombobox;

        private ILabel _priorityLabel;
        private ICombobox _priorityCombobox;

        private IToggleButton _rectanglePrimitiveButton;
        private IToggleButton _ellipsPrimitiveButton;
        private IToggleButton _rectangleMaskPrimitiveButton;
        private IToggleButton _ellipsMaskPrimitiveButton;
        private IToggleButton _pointPrimitiveButton;
        private IToggleButton _removePrimitiveButton;
        private float _alphaCoefficient;
        private Guid _role = Guid.Empty;
        private Size _defaultSize;
	    bool _accessСonfidentialBookmarks = false;

        private readonly bool _linkedToVideoChannel;
        private bool _timePointsActive;
        #endregion

        /// <summary>
        /// Инициализации нового экземпляра объекта <see cref="CommentDialog"/> класса.
        /// </summary>
        /// <param name="skinId">Идентификатор скин</param>
        /// <param name="renderer">Средства визуализации</param>
        /// <param name="factory">Фабрика</param>
        /// <param name="domain"></param>
        /// <param name="linkedToVideoChannel">Флаг, отвечающий за все видео каналы или только за активный</param>
        public CommentDialog(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory, string domain, bool linkedToVideoChannel = true)
            : base(skinId, renderer, factory.LayerFactory)
        {
            _factory = factory;
	        _accessСonfidentialBookmarks = SecurityPermissionChecker.CheckFeatureAccess(Norvivio.Bl.Security.EFeatureAccess.FeatureAccessConfidentialBookmarks, domain);

            _linkedToVideoChannel = linkedToVideoChannel;

            createCenterControls();
            createRole();
            createPriority();
            createHeader();
            createToolbar();

            _layout = new SpringLayout();
            base.Layout = _layout;
        }

        /// <summary>
        /// Скрывает или показывает панель с кнопками для добавления примитивов
        /// </summary>
        /// <param name="show">Режим отображения панели</param>
        private void showHideToolbarPrimitiveControls(bool show = true)
        {
            if(show)
            {
                Controls.Add(_ellipsPrimitiveButton);
                Controls.Add(_pointPrimitiveButton);
                Controls.Add(_rectanglePrimitiveButton);
                Controls.Add(_rectangleMaskPrimitiveButton);
                Controls.Add(_ellipsMaskPrimitiveButton);
                Controls.Add(_removePrimitiveButton);
                Controls.Add(_timePointsHeaderLabel);
                Controls.Add(_timePointsPanel);
                Controls.Add(_addTimePointButton);
                Controls.Add(_protectCheckBox);
                Controls.Add(_allCheckBox);
            }
            else
            {
                Controls.Remove(_ellipsPrimitiveButton);
                Controls.Remove(_pointPrimitiveButton);
                Controls.Remove(_rectanglePrimitiveButton);
                Controls.Remove(_rectangleMaskPrimitiveButton);
                Controls.Remove(_ellipsMaskPrimitiveButton);
                Controls.Remove(_removePrimitiveButton);
                Controls.Remove(_timePointsHeaderLabel);
                Controls.Remove(_timePointsPanel);
                Controls.Remove(_addTimePointButton);
                Controls.Remove(_protectCheckBox);
                Controls.Remove(_allCheckBox);
            }
        }

        /// <seealso cref="ICommentDialog.Header"/>
        public IWidget Header { get; private set; }

        /// <seealso cref="ICommentDialog.IsProtect"/>
        public bool IsProtect
        {
            get
            {
                return _protectCheckBox.IsChecked;
            }
        }

        /// <seealso cref="ICommentDialog.IsProtectVisible"/>
        public bool IsProtectVisible
        {
            set
            {
                _protectCheckBox.IsVisible = value;
            }
        }

        /// <seealso cref="ICommentDialog.IsConfidentional"/>
        public bool IsConfidentional
        {
            get
            {
                return _confidentionalCheckBox.IsChecked;
            }
        }

        /// <seealso cref="ICommentDialog.IsAll"/>
        public bool IsAll
        {
            get
            {
                return _allCheckBox.IsChecked;
            }
        }

        #region Primitives
        /// <seealso cref="ICommentDialog.RectanglePrimitiveButton"/>
        public IToggleButton RectanglePrimitiveButton
        {
            get
            {
                return _rectanglePrimitiveButton;
            }
        }

        /// <seealso cref="ICommentDialog.EllipsPrimitiveButton"/>
        public IToggleButton EllipsPrimitiveButton
        {
            get
            {
                return _ellipsPrimitiveButton;
            }
        }

        /// <seealso cref="ICommentDialog.RectangleMaskPrimitiveButton"/>
        public IToggleButton RectangleMaskPrimitiveButton
        {
            get
            {
                return _rectangleMaskPrimitiveButton;
            }
        }

        /// <seealso cref="ICommentDialog.EllipsMaskPrimitiveButton"/>
        public IToggleButton EllipsMaskPrimitiveButton
        {
            get
            {
                return _ellipsMaskPrimitiveButton;
            }
        }

        /// <seealso cref="ICommentDialog.PointPrimitiveButton"/>
        public IToggleButton PointPrimitiveButton
        {
            get
            {
                return _pointPrimitiveButton;
            }
        }

        /// <seealso cref="ICommentDialog.RemovePrimitiveButton"/>
        public IToggleButton RemovePrimitiveButton
        {
            get
            {
                return _removePrimitiveButton;
            }
        }
        #endregion

        /// <seealso cref="ICommentDialog.TextArea"/>
        public Rectangle TextArea
        {
            get
            {
                Size textSize = _textbox.GetFullTextAreaSize();

                return new Rectangle(
                    ClientPointToParent(new Point(VideoHelper.GetCenterPointOfRectangle(_textbox.Bounds).X, _textbox.Location.Y + textSize.Height / 2)),
                    textSize);
            }
        }

        /// <seealso cref="ICommentDialog.BoundsForCalculateArrow"/>
        public Rectangle BoundsForCalculateArrow
        {
            get
            {
                Point position = ClientPointToParent(Header.Location);
                int width = ClientSize.Width;
                int height = Header.Height + _backgroundWidget.Height;

                return new Rectangle(position, new Size(width, height));
            }
        }

        /// <seealso cref="ICommentDialog.Text"/>
        public string Text
        {
            get
            {
                return _textbox.Text;
            }
        }

        /// <seealso cref="ICommentDialog.TimePointsActive"/>
        public bool TimePointsActive
        {
            get
            {
                return _timePointsActive && showToolbarPrimitiveControls && (EllipsMaskPrimitiveButton.IsToggleOn
                    || RectangleMaskPrimitiveButton.IsToggleOn
                    || EllipsPrimitiveButton.IsToggleOn
                    || RectanglePrimitiveButton.IsToggleOn);
            }

            set
            {
                _timePointsActive = value;
            }
        }

        #region Events
        /// <seealso cref="ICommentDialog.CloseRequested"/>
        public event EventHandler CloseRequested
        {
            add
            {
                _closeButton.Click += value;
            }

            remove
            {
                _closeButton.Click -= value;
            }
        }

        /// <seealso cref="ICommentDialog.SaveRequested"/>
        public event EventHandler SaveRequested
        {
            add
            {
                _saveButton.Click += value;
            }

            remove
            {
                _saveButton.Click -= value;
            }
        }

        /// <seealso cref="ICommentDialog.AddTimePointRequested"/>
        public event EventHandler AddTimePointRequested
        {
            add
            {
                _addTimePointButton.Click += value;
            }

            remove
            {
                _addTimePointButton.Click -= value;
            }
        }

        /// <seealso cref="ICommentDialog.PrimitivePointSelected"/>
        public event DataEventHandler<DateTime> PrimitivePointSelected;

        /// <seealso cref="ICommentDialog.RemovePrimitivePointRequested"/>
        public event DataEventHandler<DateTime> RemovePrimitivePointRequested;

        /// <seealso cref="ICommentDialog.BoundsChangeRequested"/>
        public event DataEventHandler<Rectangle> BoundsChangeRequested;
        #endregion

        #region Props
        /// <seealso cref="ICommentDialog.Style"/>
        public CommentDialogStyle Style { get; set; }

        /// <seealso cref="ICommentDialog.Alpha"/>
        public byte Alpha
        {
            get
            {
                return (byte)(MIN_COMMENT_ALPHA + (DIFF_ALPHA * _alphaCoefficient));
            }
        }

        private bool _isEscalate;
        /// <seealso cref="ICommentDialog.IsEscalate"/>
        public bool IsEscalate
        {
            get
            {
                return _isEscalate;
            }

            internal set
            {
                if (_isEscalate == value)
                    return;

                _isEscalate = value;
                showHideToolbarPrimitiveControls(showToolbarPrimitiveControls);
                onEscalateChanged();
            }
        }
        /// <seealso cref="ICommentDialog.Priority"/>
        public EAlertPriority Priority { get; private set; }

        /// <seealso cref="ICommentDialog.Role"/>
        public Guid Role
        {
            get
            {
                return _role;
            }

            private set
            {
                if (_role == value)
                    return;

                _role = value;
                setSaveButtonEnabled();
            }
        }
        #endregion

        private bool showToolbarPrimitiveControls
        {
            get
            {
                return !_isEscalate && _linkedToVideoChannel;
            }
        }

        /// <seealso cref="ICommentDialog.InitializeEscalate"/>
        public void InitializeEscalate(ISecurityManager securityManager, EAlertPriority priority)
        {
            var dict = securityManager.Roles.OrderBy(role => role.Name).ToDictionary((role) =>
                (object)role.Sid, role => role.Name);
            _roleCombobox.UpdateComboboxItems(dict);
            _priorityCombobox.InitializeText(priority.GetLocalizedText());
            Priority = priority;
            IsEscalate = true;
            _textbox.ReadOnly = true;
            _textbox.IsEnabled = false;
            setSaveButtonEnabled();
        }

        /// <seealso cref="ICommentDialog.Reset"/>
        public void Reset()
        {
            _textbox.Text = string.Empty;
            IsEscalate = false;
            _textbox.ReadOnly = false;
            _textbox.IsEnabled = true;
            _priorityCombobox.InitializeText("");
            _roleCombobox.InitializeText(""); 
            Role = Guid.Empty;
            Priority = EAlertPriority.AlertPriorityUnspecified;
            setSaveButtonEnabled();
        }

        private void onEscalateChanged()
        {
            _roleLabel.IsVisible = _roleCombobox.IsVisible = _priorityLabel.IsVisible = _priorityCombobox.IsVisible = IsEscalate;
            _confidentionalCheckBox.IsVisible = !IsEscalate;
            if (Style != null)
            {
                CheckSizeOfTextBox();
                setConstraints();                
            }
        }

        /// <seealso cref="ICommentDialog.SetFocusOnText"/>
        public void SetFocusOnText()
        {
            if (!_textbox.IsEnabled)
                return;
            _textbox.CanKeepFocus = true;
            _textbox.RequestFocus();
        }

        /// <seealso cref="ICommentDialog.CheckSizeOfTextBox"/>
        public void CheckSizeOfTextBox()
        {
            if (Style == null)
                return;

            Size size = calculateDialogSizeByTextbox(_textbox.GetFullTextAreaSize());

            int width = Math.Max(size.Width, _defaultSize.Width);
            int height = Math.Max(_defaultSize.Height, size.Height);

            if (TimePointsActive || (showToolbarPrimitiveControls && RemovePrimitiveButton.IsToggleOn))
                height += MASKPANEL_HEIGHT + COMBO_HEIGHT + 5;

            onBoundsChangeRequested(new Rectangle(Bounds.Left, Bounds.Top, width, height));
        }

        protected override void OnSkinApplied()
        {
            if (Style != null)
            {
                _defaultSize = Size;
                Header.Size = new Size(0, this.Style.HeaderHeight);
                _headerIcon.Size = ResourceManager.GetResourceSize(_headerIcon.Image);
                setConstraints();
                setStartAlpha();
            }

            base.OnSkinApplied();
        }

        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();
            setRunnerLocationByAlphaCoefficient();
        }

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            e.Trapped = true;
            base.ProcessMouseDown(e);
        }

        public override void ProcessMouseUp(ChainedMouseEventArgs e)
        {
            e.Trapped = true;
            base.ProcessMouseUp(e);
        }

        private void setConstraints()
        {
            _layout.DiscardConstraints();

            _layout.SetConstraint(Edge.TOP, _runnerButton, 0, Edge.TOP, this);
            _layout.SetConstraint(Edge.TOP, Header, Style.TopHeaderOffset, Edge.TOP, this);
            _layout.SetConstraint(Edge.LEFT, Header, 0, Edge.LEFT, this);
            _layout.SetConstraint(Edge.RIGHT, Header, 0, Edge.RIGHT, this);
            _layout.SetConstraint(Edge.RIGHT, _closeButton, -Style.SideOffset, Edge.RIGHT, this);
            _layout.SetConstraint(Edge.TOP, _closeButton, 3, Edge.TOP, Header);
            _layout.SetConstraint(Edge.LEFT, _headerIcon, Style.SideOffset, Edge.LEFT, this);
            _layout.SetConstraint(Edge.TOP, _headerIcon, Style.HeaderIconTopOffset, Edge.TOP, Header);

		    if (_accessСonfidentialBookmarks)
		    {
			    _layout.SetConstraint(Edge.LEFT, _headerLabel, 0, Edge.RIGHT, _headerIcon);
			    _layout.SetConstraint(Edge.VERTICAL_CENTER, _headerLabel, 0, Edge.VERTICAL_CENTER, Header);

			    _layout.SetConstraint(Edge.LEFT, _confidentionalCheckBox, -Style.BottomPrimitiveButtonOffset, Edge.RIGHT, _headerLabel);
			    _layout.SetConstraint(Edge.VERTICAL_CENTER, _confidentionalCheckBox, 3, Edge.VERTICAL_CENTER, Header);
		    }
		    else
		    {
			    _layout.SetConstraint(Edge.LEFT, _headerLabel, 0, Edge.RIGHT, _headerIcon);
			    _layout.SetConstraint(Edge.RIGHT, _headerLabel, 0, Edge.LEFT, _closeButton);
			    _layout.SetConstraint(Edge.VERTICAL_CENTER, _headerLabel, 0, Edge.VERTICAL_CENTER, Header);
		    }

            if (IsEscalate)
            {
                _layout.SetConstraint(Edge.LEFT, _roleLabel, Style.SideOffset, Edge.LEFT, _backgroundWidget);
                _layout.SetConstraint(Edge.TOP, _roleLabel, Style.SideOffset + 4, Edge.TOP, _backgroundWidget);
                _layout.SetConstraint(Edge.LEFT, _roleCombobox, Style.SideOffset, Edge.RIGHT, _roleLabel); 
                _layout.SetConstraint(Edge.RIGHT, _roleCombobox, -Style.SideOffset, Edge.LEFT, _priorityLabel);
                _layout.SetConstraint(Edge.TOP, _roleCombobox, Style.SideOffset, Edge.TOP, _backgroundWidget);
                _layout.SetConstraint(Edge.RIGHT, _priorityLabel, -Style.SideOffset, Edge.LEFT, _priorityCombobox);
                _layout.SetConstraint(Edge.TOP, _priorityLabel, Style.SideOffset + 4, Edge.TOP, _backgroundWidget);
                _layout.SetConstraint(Edge.RIGHT, _priorityCombobox, -Style.SideOffset, Edge.RIGHT, _backgroundWidget);
                _layout.SetConstraint(Edge.TOP, _priorityCombobox, Style.SideOffset, Edge.TOP, _backgroundWidget);

                _layout.SetConstraint(Edge.TOP, _textbox, Style.SideOffset, Edge.BOTTOM, _priorityCombobox);
            }
            else
            {
                _layout.SetConstraint(Edge.TOP, _textbox, Style.SideOffset, Edge.TOP, _backgroundWidget);
            }

            _layout.SetConstraint(Edge.LEFT, _textbox, Style.SideOffset, Edge.LEFT, _backgroundWidget);
            _layout.SetConstraint(Edge.RIGHT, _textbox, -Style.SideOffset, Edge.RIGHT, _backgroundWidget);
            _layout.SetConstraint(Edge.BOTTOM, _textbox, -Style.SideOffset + 1, Edge.TOP, _saveButton);

            _layout.SetConstraint(Edge.LEFT, _backgroundWidget, 0, Edge.LEFT, this);
            _layout.SetConstraint(Edge.RIGHT, _backgroundWidget, 0, Edge.RIGHT, this);
            _layout.SetConstraint(Edge.BOTTOM, _backgroundWidget, 0, Edge.BOTTOM, this);
            _layout.SetConstraint(Edge.TOP, _backgroundWidget, 0, Edge.BOTTOM, Header);

            if(showToolbarPrimitiveControls)
            {
                _layout.SetConstraint(Edge.BOTTOM, PointPrimitiveButton, -Style.BottomPrimitiveButtonOffset, Edge.BOTTOM, _saveButton);
                _layout.SetConstraint(Edge.LEFT, PointPrimitiveButton, Style.SideOffset, Edge.LEFT, this);

                _layout.SetConstraint(Edge.BOTTOM, EllipsPrimitiveButton, -Style.BottomPrimitiveButtonOffset, Edge.BOTTOM, _saveButton);
                _layout.SetConstraint(Edge.LEFT, EllipsPrimitiveButton, Style.OffsetBetweenPrimitiveButton, Edge.RIGHT, PointPrimitiveButton);

                _layout.SetConstraint(Edge.BOTTOM, RectanglePrimitiveButton, -Style.BottomPrimitiveButtonOffset, Edge.BOTTOM, _saveButton);
                _layout.SetConstraint(Edge.LEFT, RectanglePrimitiveButton, Style.OffsetBetweenPrimitiveButton, Edge.RIGHT, EllipsPrimitiveButton);

                _layout.SetConstraint(Edge.BOTTOM, EllipsMaskPrimitiveButton, -Style.BottomPrimitiveButtonOffset, Edge.BOTTOM, _saveButton);
                _layout.SetConstraint(Edge.LEFT, EllipsMaskPrimitiveButton, Style.OffsetBetweenPrimitiveButton, Edge.RIGHT, RectanglePrimitiveButton);

                _layout.SetConstraint(Edge.BOTTOM, RectangleMaskPrimitiveButton, -Style.BottomPrimitiveButtonOffset, Edge.BOTTOM, _saveButton);
                _layout.SetConstraint(Edge.LEFT, RectangleMaskPrimitiveButton, Style.OffsetBetweenPrimitiveButton, Edge.RIGHT, EllipsMaskPrimitiveButton);

                _layout.SetConstraint(Edge.BOTTOM, _protectCheckBox, -Style.BottomSaveButtonOffset, Edge.BOTTOM, _saveButton);
                _layout.SetConstraint(Edge.LEFT, _protectCheckBox, Style.OffsetBetweenPrimitiveButton, Edge.RIGHT, RectangleMaskPrimitiveButton);

                _layout.SetConstraint(Edge.BOTTOM, RemovePrimitiveButton, -Style.BottomPrimitiveButtonOffset, Edge.BOTTOM, _saveButton);
                _layout.SetConstraint(Edge.LEFT, RemovePrimitiveButton, Style.OffsetBetweenPrimitiveButton, Edge.RIGHT, _protectCheckBox);

                _layout.SetConstraint(Edge.BOTTOM, _allCheckBox, -Style.BottomSaveButtonOffset, Edge.BOTTOM, _saveButton);
                _layout.SetConstraint(Edge.RIGHT, _allCheckBox, -Style.OffsetBetweenPrimitiveButton, Edge.LEFT, _saveButton);
            }

            _layout.SetConstraint(Edge.RIGHT, _saveButton, -Style.SideOffset, Edge.RIGHT, this);

            if (showToolbarPrimitiveControls && RemovePrimitiveButton.IsToggleOn)
            {
                _layout.SetConstraint(Edge.BOTTOM, _saveButton, -(MASKPANEL_HEIGHT + COMBO_HEIGHT + 5) - Style.BottomSaveButtonOffset, Edge.BOTTOM, this);

                _layout.SetConstraint(Edge.TOP, _removeHeaderLabel, Style.BottomPrimitiveButtonOffset, Edge.BOTTOM, _saveButton);
                _layout.SetConstraint(Edge.LEFT, _removeHeaderLabel, 0, Edge.LEFT, this);
                _layout.SetConstraint(Edge.RIGHT, _removeHeaderLabel, 0, Edge.RIGHT, this);
                _layout.SetConstraint(Edge.BOTTOM, _removeHeaderLabel, 0, Edge.BOTTOM, this);
            }
            else if (!TimePointsActive)
            {
                _layout.SetConstraint(Edge.BOTTOM, _saveButton, -Style.BottomSaveButtonOffset, Edge.BOTTOM, this);
            }
            else
            {
                _layout.SetConstraint(Edge.BOTTOM, _saveButton, -Style.BottomSaveButtonOffset, Edge.TOP, _addTimePointButton);

                _layout.SetConstraint(Edge.RIGHT, _addTimePointButton, -Style.SideOffset, Edge.RIGHT, this);
                _layout.SetConstraint(Edge.BOTTOM, _addTimePointButton, -Style.SideOffset, Edge.TOP, _timePointsPanel);

                _layout.SetConstraint(Edge.LEFT, _timePointsHeaderLabel, Style.SideOffset, Edge.LEFT, this);
                _layout.SetConstraint(Edge.RIGHT, _timePointsHeaderLabel, Style.SideOffset, Edge.LEFT, _addTimePointButton);
                _layout.SetConstraint(Edge.BOTTOM, _timePointsHeaderLabel, -Style.SideOffset, Edge.BOTTOM, _addTimePointButton);

                _layout.SetConstraint(Edge.LEFT, _timePointsPanel, Style.SideOffset, Edge.LEFT, this);
                _layout.SetConstraint(Edge.RIGHT, _timePointsPanel, Style.SideOffset, Edge.RIGHT, this);
                _layout.SetConstraint(Edge.BOTTOM, _timePointsPanel, -Style.SideOffset, Edge.BOTTOM, this);
            }
        }

        private void setSaveButtonEnabled()
        {
            if (IsEscalate)
            {
                _saveButton.IsEnabled = Role != Guid.Empty;
            }
            else
            {
                _saveButton.IsEnabled = !_textbox.Text.Trim().IsNullOrEmpty() || (showToolbarPrimitiveControls && RemovePrimitiveButton.IsToggleOn);
            }
        }

        private void createPriority()
        {
            _priorityLabel = _factory.CreateLabel(HEADER_LABEL_SKIN_ID);
            _priorityLabel.Text = StringResources.CommentDialog_Priority;
            _priorityLabel.AutoSize = true;
            _priorityLabel.IsEnabled = false;
            _priorityLabel.IsVisible = false;
            Controls.Add(_priorityLabel);

            var Dictionary = new Dictionary<object, string>
            {
                {EAlertPriority.ApMaximum, EAlertPriority.ApMaximum.GetLocalizedText()},
                {EAlertPriority.ApHigh, EAlertPriority.ApHigh.GetLocalizedText()},
                {EAlertPriority.ApMedium, EAlertPriority.ApMedium.GetLocalizedText()},
                {EAlertPriority.ApLow, EAlertPriority.ApLow.GetLocalizedText()},
                {EAlertPriority.ApMinimum, EAlertPriority.ApMinimum.GetLocalizedText()}
            };
            int maxWidth = Dictionary.Max(priority => TextRenderer.MeasureText(priority.Value, Fonts.BLACK_TEXTBOX_TEXT.Font).Width) + COMBO_HEIGHT;
            _priorityCombobox = _factory.CreateCombobox();
            _priorityCombobox.Size = new Size(maxWidth, COMBO_HEIGHT);
            _priorityCombobox.IsVisible = false;
            _priorityCombobox.IsTextReadonly = true;
            _priorityCombobox.ItemSelected += delegate (object sender, DataEventArgs<object> e) { Priority = (EAlertPriority)e.Data; };
            Controls.Add(_priorityCombobox);
            _priorityCombobox.UpdateComboboxItems(Dictionary);
        }

        private void createRole()
        {
            _roleLabel = _factory.CreateLabel(HEADER_LABEL_SKIN_ID);
            _roleLabel.Text = StringResources.CommentDialog_Role;
            _roleLabel.AutoSize = true;
            _roleLabel.IsEnabled = false;
            _roleLabel.IsVisible = false;
            Controls.Add(_roleLabel);

            _roleCombobox = _factory.CreateCombobox();
            _roleCombobox.Size = new Size(0, COMBO_HEIGHT);
            _roleCombobox.IsVisible = false;
            _roleCombobox.IsTextReadonly = true;
            _roleCombobox.ItemSelected += delegate (object sender, DataEventArgs<object> e) { Role = (Guid)e.Data; };
            Controls.Add(_roleCombobox);
        }

        private void createCenterControls()
        {
            _backgroundWidget = _factory.CreateWidget(BACKGROUND_WIDGET_SKIN_ID);
            _backgroundWidget.SkinApplied += backgroundWidget_SkinApplied;
            Controls.Add(_backgroundWidget);

            _textbox = new TextBox(true, true);
            _textbox.MultiLine = true;
            _textbox.TextChanged += textbox_TextChanged;
            Controls.Add(_textbox);
        }

        private void backgroundWidget_SkinApplied(object sender, EventArgs e)
        {
            setAlpha();
        }

        private void textbox_TextChanged(object sender, EventArgs e)
        {
            setSaveButtonEnabled();
            CheckSizeOfTextBox();
        }

        private void createToolbar()
        {
            _saveButton = _factory.CreateCompositeBackgroundButton("{26C0C772-74E9-4C00-8225-E633316D1892}");
            _saveButton.Text = StringResources.Global_Save;
            Controls.Add(_saveButton);
            if (showToolbarPrimitiveControls)
            {
                _ellipsPrimitiveButton = _factory.CreateSimpleToggleButton(ELLIPS_BUTTON_SKIN_ID);
                _ellipsPrimitiveButton.SkinApplied += button_SkinApplied;
                _ellipsPrimitiveButton.CheckedChanged += primitivePointsPrimitiveButton_CheckedChanged;

                _pointPrimitiveButton = _factory.CreateSimpleToggleButton(POINT_BUTTON_SKIN_ID);
                _pointPrimitiveButton.SkinApplied += button_SkinApplied;

                _rectanglePrimitiveButton = _factory.CreateSimpleToggleButton(SQUARE_BUTTON_SKIN_ID);
                _rectanglePrimitiveButton.SkinApplied += button_SkinApplied;
                _rectanglePrimitiveButton.CheckedChanged += primitivePointsPrimitiveButton_CheckedChanged;

                _rectangleMaskPrimitiveButton = _factory.CreateSimpleToggleButton(MASK_SQUARE_BUTTON_SKIN_ID);
                _rectangleMaskPrimitiveButton.SkinApplied += button_SkinApplied;
                _rectangleMaskPrimitiveButton.CheckedChanged += primitivePointsPrimitiveButton_CheckedChanged;
                _rectangleMaskPrimitiveButton.ToolTipInfo.Title = StringResources.ExportNotesDialog_PrivacyMask_Title;

                _ellipsMaskPrimitiveButton = _factory.CreateSimpleToggleButton(MASK_ELLIPS_BUTTON_SKIN_ID);
                _ellipsMaskPrimitiveButton.SkinApplied += button_SkinApplied;
                _ellipsMaskPrimitiveButton.CheckedChanged += primitivePointsPrimitiveButton_CheckedChanged;
                _ellipsMaskPrimitiveButton.ToolTipInfo.Title = StringResources.ExportNotesDialog_PrivacyMask_Title;

                _removePrimitiveButton = _factory.CreateSimpleToggleButton(REMOVE_BUTTON_SKIN_ID);
                _removePrimitiveButton.SkinApplied += button_SkinApplied;
                _removePrimitiveButton.CheckedChanged += removeButton_CheckedChanged;
                _removePrimitiveButton.ToolTipInfo.Title = StringResources.ClientConfigurationConfiguration_ColumnDelete;

                _addTimePointButton = _factory.CreateCompositeBackgroundButton("{26C0C772-74E9-4C00-8225-E633316D1892}");
                _addTimePointButton.Text = StringResources.CommentDialog_AddPrimitivePoint;
                _addTimePointButton.IsVisible = false;

                _timePointsHeaderLabel = _factory.CreateLabel(HEADER_LABEL_SKIN_ID);
                _timePointsHeaderLabel.Text = StringResources.CommentDialog_PrimitivePointHeader;
                _timePointsHeaderLabel.IsEnabled = false;
                _timePointsHeaderLabel.IsVisible = false;

                _timePointsPanel = _factory.CreateScrollPanelWithBar(SCROLL_PANEL_SKIN_ID);
                _timePointsPanel.IsVisible = false;
                _timePointsPanel.IsMultipleColumnsSupported = false;
                _timePointsPanel.Size = new Size(0, MASKPANEL_HEIGHT);
                _timePointsPanel.ControlSize = new Size(ITEM_HEIGHT, ITEM_HEIGHT);
                _timePointsPanel.SizeChanged += primitivePointsPanel_SizeChanged;

                _protectCheckBox = new CheckBox("Button.LockBox");
                _protectCheckBox.ToolTipInfo.Title = StringResources.CommentDialog_Protect;

                _allCheckBox = new CheckBox("Button.CheckBox");
                _allCheckBox.Text = StringResources.Global_All;
                _allCheckBox.ToolTipInfo.Title = StringResources.CommentDialog_AddCommentToAllArchives;

                showHideToolbarPrimitiveControls();
            }

            _removeHeaderLabel = new Label
            {
                Text = StringResources.CommentDialog_AttentionRemoveMessage.Replace("\\n", Environment.NewLine),
                IsVisible = false,
                MultiLine = true
            };
            _removeHeaderLabel.SetStyle(new TextStyle(new FontParams(ThemeManager.CurrentTheme.GetNormalFont(DELTA, FontStyle.Underline), Color.Red), Alignment.CENTER));
            Controls.Add(_removeHeaderLabel);

            setSaveButtonEnabled();
        }

        private void removeButton_CheckedChanged(object sender, EventArgs e)
        {
            _removeHeaderLabel.IsVisible = RemovePrimitiveButton.IsToggleOn;
            _saveButton.Text = RemovePrimitiveButton.IsToggleOn
                ? StringResources.ClientConfigurationConfiguration_ColumnDelete
                : StringResources.Global_Save;
            setConstraints();
            CheckSizeOfTextBox();
            setSaveButtonEnabled();
        }

        private void primitivePointsPrimitiveButton_CheckedChanged(object sender, EventArgs e)
        {
            _timePointsHeaderLabel.IsVisible = TimePointsActive;
            _timePointsPanel.IsVisible = TimePointsActive;
            _addTimePointButton.IsVisible = TimePointsActive;
            setConstraints();
            CheckSizeOfTextBox();
        }

        private void button_SkinApplied(object sender, EventArgs e)
        {
            (sender as IToggleButton).Size = (sender as IToggleButton).ToggleImageSize;
        }

        private void createHeader()
        {
            _runnerButton = _factory.CreateSimpleButton(RUNNER_BUTTON_SKIN_ID);
            _runnerButton.MouseDown += runnerButton_MouseDown;
            _runnerButton.MouseUp += runnerButton_MouseUp;
            _runnerButton.MouseMove += runnerButton_MouseMove;
            _runnerButton.SkinApplied += runnerButton_SkinApplied;            
            _runnerButton.ToolTipInfo.Title = StringResources.CommentDialog_BackgroundTransparency;
            Controls.Add(_runnerButton);

            Header = _factory.CreateWidget(HEADER_SKIN_ID);
            Controls.Add(Header);

            _headerIcon = _factory.CreateImageBox(HEADER_ICON_SKIN_ID);
            _headerIcon.IsEnabled = false;
            Controls.Add(_headerIcon);

            _headerLabel = _factory.CreateLabel(HEADER_LABEL_SKIN_ID);
            _headerLabel.Text = StringResources.CommentDialog_AddComment;
            _headerLabel.IsEnabled = false;
            Controls.Add(_headerLabel);

	        if (_accessСonfidentialBookmarks)
	        {
			    _confidentionalCheckBox.Text = StringResources.CommentDialog_Confidentional;
			    Controls.Add(_confidentionalCheckBox);
		    }

	        _closeButton = _factory.CreateSimpleButton("{E0EB6D1A-7778-4560-81B3-F144414E2F97}");
            Controls.Add(_closeButton);
        }

        /// <seealso cref="ICommentDialog.SetPrimitivePoints"/>
        public void SetPrimitivePoints(IEnumerable<DateTime> points)
        {
            ClearPrimitivePoints();

            foreach (var point in points)
            {
                ICommentDialogMaskItem itemControl
                        = _factory.CreateCommentDialogMaskItem(point, string.Empty);

                itemControl.RemoveRequested += item_RemoveRequested;
                itemControl.MouseClick += item_MouseClick;
                itemControl.Layer = _timePointsPanel.Layer;
                _timePointsPanel.Add(itemControl);
                itemControl.Size = new Size(_timePointsPanel.ClientSize.Width, ITEM_HEIGHT);
            }
        }

        private void item_MouseClick(object sender, ChainedMouseEventArgs e)
        {
            var control = sender as ICommentDialogMaskItem;
            PrimitivePointSelected.Call(this, control.Position);
        }

        /// <seealso cref="ICommentDialog.ClearPrimitivePoints"/>
        public void ClearPrimitivePoints()
        {
            for (int i = 0; i < _timePointsPanel.Count; i++)
            {
                var item = _timePointsPanel.GetControlAt(i) as ICommentDialogMaskItem;

                if (item != null)
                    item.RemoveRequested -= item_RemoveRequested;
            }

            _timePointsPanel.RemoveAndDisposeAll();
        }

        private void item_RemoveRequested(object sender, EventArgs e)
        {
            var control = sender as ICommentDialogMaskItem;

            control.RemoveRequested -= item_RemoveRequested;
            control.MouseClick -= item_MouseClick;
            _timePointsPanel.Remove(control);
            control.Dispose();
            RemovePrimitivePointRequested.Call(this, control.Position);
        }

        private void primitivePointsPanel_SizeChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < _timePointsPanel.Count; i++)
            {
                _timePointsPanel.GetControlAt(i).Size = new Size(_timePointsPanel.ClientSize.Width, ITEM_HEIGHT);
            }
        }
        private void runnerButton_SkinApplied(object sender, EventArgs e)
        {
            setStartAlpha();
        }

        private void setStartAlpha()
        {
            _alphaCoefficient = _linkedToVideoChannel ? 0.5f : 1f;
            setRunnerLocationByAlphaCoefficient();
            setAlpha();
        }

        private void runnerButton_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            if (_runnerButton.Capture)
            {
                e.Trapped = true;
                setRunnerlocation(_runnerButton.ClientPointToRoot(e.Location).X);
            }
        }

        private void runnerButton_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            _runnerButton.Capture = false;
            e.Trapped = true;
        }

        private void calculateAlphaCoefficient()
        {
            _alphaCoefficient = 1.0f - (float)_runnerButton.Location.X / (float)(this.Width - _runnerButton.Width);
        }

        private void setAlpha()
        {
            _backgroundWidget.BackgroundAlpha = Alpha;
        }

        private void runnerButton_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            e.Trapped = true;
            _runnerButton.Capture = true;
            _mouseDownLocation = _runnerButton.ClientPointToRoot(e.Location).X;
        }

        private void setRunnerlocation( int newLocation)
        {
            int delta = _mouseDownLocation - newLocation;

            if (Math.Abs(delta) > DELTA)
            {
                int location = _runnerButton.Location.X - delta;

                if (location < 0)
                {
                    location = 0;
                }
                else if (location + _runnerButton.Width >= this.Width)
                {
                    location = this.Width - _runnerButton.Width;
                }

                _runnerButton.Location = new Point(location, _runnerButton.Location.Y);
                _mouseDownLocation = newLocation;
                calculateAlphaCoefficient();
                setAlpha();
                Invalidate();                
            }
        }

        private void setRunnerLocationByAlphaCoefficient()
        {
            int location = (int)((1.0f - _alphaCoefficient) * (Width - _runnerButton.Width));
            _runnerButton.Location = new Point(location, _runnerButton.Location.Y);
        }

        private Size calculateDialogSizeByTextbox(Size size)
        {
            int minWidth = size.Width 
                            + Style.SideOffset * 2
                            + DELTA
                            + _textbox.TextCharMaxSize.Width;

            int minHeight = size.Height
                            + Style.SideOffset * 2
                            + Header.Height
                            + Style.TopHeaderOffset
                            + _saveButton.Height
                            + Style.BottomSaveButtonOffset
                            + _textbox.TextCharMaxSize.Height
                            + ((IsEscalate) ? _roleCombobox.Height : 0);

            return new Size(minWidth, minHeight);
        }

        private void onBoundsChangeRequested(Rectangle rect)
        {
            BoundsChangeRequested.Call(this, rect);
        }
    }
}
