namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    using global::System;
    using global::System.Drawing;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.GraphicControls.Widget;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Панель Статуса для нижней части экрана
    /// </summary>
    public class StatusFooterPanel : Widget, IStatusFooterPanel
    {
        /// <summary>
        /// SkinId лейбла с всего хостов
        /// </summary>
        public const String ALL_HOSTS_LABEL_SKIN_ID = "{31085060-4DC7-4965-B717-E40235B67831}";

        /// <summary>
        /// SkinId лейбла с проблемными хостами
        /// </summary>
        public const String PROBLEM_HOSTS_LABEL_SKIN_ID = "{9C6E5224-6B91-41DB-9A70-0A12FB1DCFB9}";

        /// <summary>
        /// SkinId кнопки с предупреждением о проблемном хосте
        /// </summary>
        public const String WARNING_BUTTON_SKIN_ID = "{0E628912-9C37-491B-ACA4-9E2F20176F8E}";

        /// <summary>
        /// Хост с проблемой
        /// </summary>
        private IHostStatusInfoObject _currentProblemHost;

        /// <summary>
        /// Является ли текущее состояние проблемы критическим
        /// </summary>
        private Boolean _isCriticalCurrentProblem;

        /// <summary>
        /// Раскладка
        /// </summary>
        private readonly SpringLayout _layout;

        /// <summary>
        /// Лейбл с количеством всего хостов
        /// </summary>
        private readonly ILabel _allHostCountLabel;

        /// <summary>
        /// Лейбл с количеством проблемных хостов
        /// </summary>
        private readonly ILabel _problemHostCountLabel;

        /// <summary>
        /// Кнопка для вывода предупреждений
        /// </summary>
        private readonly ISimpleButton _warningHostButton;

        /// <summary>
        /// Возвращает/устанавливает показывать только плохие хосты
        /// </summary>
        public Boolean ShowOnlyProblemHosts
        {
            get { return _showOnlyProblemHosts; }
            set
            {
                _showOnlyProblemHosts = value;
                // Turning the mode on clears the total label at once; turning it off only makes it
                // visible again, so its text comes back on the next ShowHostCountInfo call.
                if (value)
                {
                    _allHostCountLabel.Text = String.Empty;
                    _allHostCountLabel.IsVisible = false;
                }
                else
                {
                    _allHostCountLabel.IsVisible = true;
                }
            }
        }

        private Boolean _showOnlyProblemHosts;

        /// <summary>
        /// Создает экземпляр объекта класса
        /// </summary>
        /// <param name="renderer">Рендерер</param>
        /// <param name="controlsFactory">Фабрика элементов</param>
        public StatusFooterPanel(IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory)
            : base(renderer, controlsFactory.LayerFactory)
        {
            // create label with common host count
            _allHostCountLabel = controlsFactory.CreateLabel(ALL_HOSTS_LABEL_SKIN_ID);
            Controls.Add(_allHostCountLabel);

            // create label with problem host count
            _problemHostCountLabel = controlsFactory.CreateLabel(PROBLEM_HOSTS_LABEL_SKIN_ID);
            Controls.Add(_problemHostCountLabel);

            // create button for showing warnings
            _warningHostButton = controlsFactory.CreateSimpleButton(WARNING_BUTTON_SKIN_ID);
            _warningHostButton.Click += warningHostButton_Click;
            _warningHostButton.SkinApplied += warningHostButton_SkinApplied;
            _warningHostButton.IsVisible = false;
            Controls.Add(_warningHostButton);

            // set layout
            Layout = _layout = new SpringLayout();
            // Constraints are set after all three controls are in Controls, because they refer to
            // each other.
            setConstraints();


            // display initial number of hosts
            ShowHostCountInfo(-1, -1);
        }

        /// <summary>
        /// Событие для нажатия на хост с проблемой
        /// </summary>
        public event DataEventHandler<IStatusHostContainer> ProblemHostClicked;

        #region IStatusFooterPanel implementation

        /// <summary>
        /// Возвращает хост с проблемой
        /// </summary>
        public IHostStatusInfoObject CurrentWarningHost
        {
            get { return _currentProblemHost; }
        }

        /// <summary>
        /// Вывести в статус количество хостов
        /// </summary>
        /// <param name="allCount">Всего хостов</param>
        /// <param name="problemCount">Количество проблемных хостов</param>
        public void ShowHostCountInfo(Int32 allCount, Int32 problemCount)
        {
            // Выводим информацию о количестве проблемных серверов
            var problemCountText = problemCount > 0
                ? StringResources.StatusFooterPanel_ProblemHostCount + problemCount
                : "";

            _problemHostCountLabel.Text = problemCountText;
            // Zero or negative problem counts hide the label and clear its text.
            _problemHostCountLabel.IsVisible = problemCount > 0;

            // In problem-only mode the total label stays hidden and empty, and the problem label
            // keeps the visibility set just above.
            if (!_showOnlyProblemHosts)
            {
                // количество всего серверов
                var allCountText = allCount < 0 ? "-" : allCount.ToString();
                _allHostCountLabel.Text = StringResources.StatusFooterPanel_AllHostCount + allCountText;
                _allHostCountLabel.IsVisible = true;
                // This overrides the line above, so outside problem-only mode the problem label
                // stays visible even with empty text when there are no problems.
                _problemHostCountLabel.IsVisible = true;
            }

            // Showing counts always ends the warning: the button is hidden and the stored host is
            // dropped, so CurrentWarningHost becomes null.
            _warningHostButton.IsVisible = false;
            _currentProblemHost = null;
        }

        /// <summary>
        /// Вывести в статус сообщение о проблемном хосте
        /// </summary>
        /// <param name="host">Проблемный хост</param>
        public void ShowHostWarning(IHostStatusInfoObject host)
        {

            // A null host changes nothing: the counts, or any warning already shown, stay on
            // screen.
            if (host == null)
            {
                return;
            }

            // The host is kept so the click handler can report it and a new skin can repaint it.
            _currentProblemHost = host;
            _isCriticalCurrentProblem = StatusSeverityComparer.IsCriticalState(host.CommonStateSeverity);

            // The warning button takes the place of both count labels; ShowHostCountInfo switches
            // back.
            _allHostCountLabel.IsVisible = false;
            _problemHostCountLabel.IsVisible = false;
            // Assigning the style back to itself is kept before the label styles are read; the
            // font colours below are written into those style objects in place.
            _warningHostButton.SimpleButtonStyle = _warningHostButton.SimpleButtonStyle;
            var normalLabelStyle = _warningHostButton.SimpleButtonStyle.NormalLabelStyle;
            var hoverLabelStyle = _warningHostButton.SimpleButtonStyle.HoveredLabelStyle;

            // Critical problems are drawn in red (255,0,0), with a lighter red (255,100,100) on
            // hover; other problems use amber (242,192,0), lighter (242,217,113) on hover.
            if (_isCriticalCurrentProblem)
            {
                _warningHostButton.Text = StringResources.StatusFooterPanel_CriticalStateOfServer + _currentProblemHost.DisplayName;

                // A skin without label styles keeps its own colours; only the text changes.
                if (normalLabelStyle != null && hoverLabelStyle != null)
                {
                    normalLabelStyle.FontParams.Color = Color.FromArgb(255, 0, 0);
                    hoverLabelStyle.FontParams.Color = Color.FromArgb(255, 100, 100);
                }
            }
            else
            {
                _warningHostButton.Text = StringResources.StatusFooterPanel_PossibleProblemOfServer + _currentProblemHost.DisplayName;

                if (normalLabelStyle != null && hoverLabelStyle != null)
                {
                    normalLabelStyle.FontParams.Color = Color.FromArgb(242, 192, 0);
                    hoverLabelStyle.FontParams.Color = Color.FromArgb(242, 217, 113);
                }
            }

            _warningHostButton.IsVisible = true;
        }

        #endregion

        /// <summary>
        /// Установка ограничений для элементов
        /// </summary>
        private void setConstraints()
        {
            // верхний левый для лейблов
            _layout.SetConstraint(
                Edge.Left,
                _allHostCountLabel,
                0,
                Edge.Left,
                this);

            _layout.SetConstraint(
                Edge.Top,
                _allHostCountLabel,
                0,
                Edge.Top,
                this);

            _layout.SetConstraint(
                Edge.Bottom,
                _allHostCountLabel,
                10,
                Edge.Bottom,
                this);

            _layout.SetConstraint(
                Edge.Left,
                _problemHostCountLabel,
                0,
                Edge.Left,
                this);

            _layout.SetConstraint(
                Edge.Top,
                _problemHostCountLabel,
                0,
                Edge.Top,
                this);

            // This bottom edge is tied to the panel, like the other bottom constraints.
            _layout.SetConstraint(
                Edge.Bottom,
                _problemHostCountLabel,
                10,
                Edge.Bottom,
                this);

            _layout.SetConstraint(
                Edge.Right,
                _problemHostCountLabel,
                -5,
                Edge.Right,
                this
            );

            // верхний левый для кнопки
            _layout.SetConstraint(
                Edge.Left,
                _warningHostButton,
                0,
                Edge.Left,
                this);

            _layout.SetConstraint(
                Edge.Top,
                _warningHostButton,
                0,
                Edge.Top,
                this);

            _layout.SetConstraint(
                Edge.Bottom,
                _warningHostButton,
                5,
                Edge.Bottom,
                this);

            _layout.SetConstraint(
                Edge.Right,
                _warningHostButton,
                -5,
                Edge.Right,
                this
            );
        }

        /// <summary>
        /// Применен новый скин на кнопку
        /// </summary>
        private void warningHostButton_SkinApplied(Object sender, EventArgs e)
        {
            // A new skin brings its own label styles, so the warning colours are applied again,
            // but only while a warning is showing.
            if (_currentProblemHost != null)
            {
                ShowHostWarning(_currentProblemHost);
            }
        }

        /// <summary>
        /// Нажата кнопка с предупреждением о проблеме на сервере
        /// </summary>
        private void warningHostButton_Click(Object sender, EventArgs e)
        {
            // вызывается событие
            onProblemHostClicked(_currentProblemHost.HostContainer);
        }

        /// <summary>
        /// Вызвать событие "Кликнули на хост с проблемой"
        /// </summary>
        private void onProblemHostClicked(IStatusHostContainer problemHost)
        {
            CallHelper.Call(ProblemHostClicked, this, problemHost);
        }
    }
}
