using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController
{
    /// <summary>
    /// Базовый класс для налложения инфо-боардов на трансляцию видео
    /// </summary>
    public abstract class AbstractBoardController : IBoardController
    {
        /// <summary>
        /// Задержки для обработки событий в мс
        /// </summary>
        protected const int PROCESS_EVENTS_DELAY_MS = 500;
        private IBaseBoard _board;
        private IBaseBoardEditor _editor;

        protected readonly IBusinessLayerProvider BlProvider;
        protected readonly IBoardTemplateController TemplateController;
        /// <summary>
        /// Параметры которые использются при инициализации контроллера.
        /// </summary>
        protected IBoardParams InitParams;

        /// <summary>
        /// Публичное свойство для получения текущих параметров главного контрола
        /// </summary>
        protected abstract IBoardParams BoardParams { get; }

        /// <summary>
        /// Вьюха, частью которой является этот контроллер, написано ковровыми буквами, чтобы больше не забыл про это.
        /// </summary>
        protected IVideoMonitorView MonitorView { get; }

        /// <summary>
        /// Контейнер для хранения IBaseBoard-ов
        /// </summary>
        public IBoardContainer BoardContainer { get; }

        /// <summary>
        /// Флаг "Уничтожен"
        /// </summary>
        protected bool IsDisposed => Cleanup.IsDisposed;

        protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        /// <summary>
        /// Чек лист. Сюда добавляются IDispouse-исходы, которые нужно конца жизни контроллера уничтожить.
        /// При уничтожении CD все содержимое автоматом будет уничтожено.
        /// </summary>
        protected CompositeDisposable Cleanup { get; } = new CompositeDisposable();
        /// <summary>
        /// Создает экземпляр контроллера для управления элементом инфо-бордом
        /// </summary>
        protected AbstractBoardController(IBoardParams param, IVideoMonitorView monitorView, IBoardContainer board)
        {
            InitParams = param;

            BlProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();

            BoardContainer = board;
            // With no container the constructor stops early. MonitorView, the event subscriptions
            // and TemplateController then stay unset, and every later member that touches them
            // depends on this same null check.
            if (BoardContainer == null)
                return;

            MonitorView = monitorView;

            BoardContainer.EditBoardRequested += boardContainer_EditBoardRequested;
            BoardContainer.RemoveBoardRequested += boardContainer_RemoveBoardRequested;

            MonitorView.MonitoringModeChanged += monitorView_MonitoringModeChanged;
            TemplateController = ServiceLocator.GetInstance<IBoardTemplateController>();
            TemplateController.TemplateParamsUpdated += templateController_TemplateParamsUpdated;
            TemplateController.TemplateRemoved += templateController_TemplateRemoved;
        }

        /// <summary>
        /// Клик по графическому контролу.
        /// </summary>
        public event DataEventHandler<object> ObjectClicked;

        /// <summary>
        /// Двойной клик по графическому контролу.
        /// </summary>
        public event DataEventHandler<object> ObjectDoubleClicked;

        /// <summary>
        /// Запрошено удаление дополнительного бордера из сетки
        /// </summary>
        public event DataEventHandler<IBoardContainer> RemoveBoardRequested;

        /// <summary>
        /// Изменен флаг визибилности guiControl-а
        /// </summary>
        public event DataEventHandler<bool> HidingChanged;

        /// <summary>
        /// The board asks for its layout to be opened; the running boards never ask (layouts open on events through
        /// 046's LayoutSwitcher).
        /// </summary>
        public event EventHandler RequestOpenLayout { add { } remove { } }

        /// <summary>
        /// Текущие параметры отображения главного графического контрола.
        /// </summary>
        public IFullBoardSettings BoardSettings => new FullBoardSettings(BoardParams, _board.ViewState);

        /// <summary>
        /// Связывание родительской видюхи контроллера с камерой
        /// Если AbstractBoardController описывает не видюху ,а штуку работающую не с живым видео(электронная карта), то метод ничего не делает
        /// </summary>
        public virtual void SetLinkedCameraAdapters(IList<ICameraAdapter> cameraAdapters)
        {
        }

        /// <summary>
        /// Уничтожение контроллера.
        /// </summary>
        public virtual void Dispose()
        {
            if (IsDisposed)
                return;

            // Cleanup is disposed first, and IsDisposed reads its flag, so a second Dispose call
            // returns at the top and never unsubscribes twice.
            Cleanup.Dispose();

            // With no container none of the subscriptions below were ever made, so there is
            // nothing to undo.
            if (BoardContainer == null)
                return;

            BoardContainer.RemoveBoardRequested -= boardContainer_RemoveBoardRequested;

            if (_editor != null)
            {
                _editor.ApplyRequested -= editor_ApplyRequested;
                _editor.CancelRequested -= editor_CancelRequested;
                _editor.TemplateSelected -= editor_TemplateSelected;
                _editor.TemplateRemoveRequested -= editor_TemplateRemoveRequested;
            }
            TemplateController.TemplateParamsUpdated -= templateController_TemplateParamsUpdated;
            TemplateController.TemplateRemoved -= templateController_TemplateRemoved;
            MonitorView.MonitoringModeChanged -= monitorView_MonitoringModeChanged;
            BoardContainer.EditBoardRequested -= boardContainer_EditBoardRequested;

            // The container is disposed after all handlers are detached, so none of them can fire
            // on a container that is being torn down.
            BoardContainer.Dispose();
        }

        /// <summary>
        /// Вызвать для привязки главного графического контрола - инфо-борда к контроллеру
        /// </summary>
        /// <param name="board">Просто отображение</param>
        /// <param name="editor">Редактор, когда режим редактирования</param>
        protected void SetContent(IBaseBoard board, IBaseBoardEditor editor)
        {
            if (BoardContainer != null)
            {
                // The board and editor are bound only when a container exists. Without one, only
                // the initial parameters are applied, and ApplyBoardParams returns at once because
                // the editor is null.
                _board = board.ArgumentNotNull("board");
                _editor = editor;

                // The container receives both views before the editor events are wired up. The
                // board view is then selected, and the template list is filled for this BoardType.
                BoardContainer.InitBoard(_board, _editor);

                if (_editor != null)
                {
                    _editor.ApplyRequested += editor_ApplyRequested;
                    _editor.CancelRequested += editor_CancelRequested;
                    _editor.TemplateSelected += editor_TemplateSelected;
                    _editor.TemplateRemoveRequested += editor_TemplateRemoveRequested;
                }

                trySwitchBoard(false);
                updateAvailableNameTemplates();
            }

            // Applied last so that the editor panel and the container hide flag reflect the
            // initial parameters once everything is bound.
            ApplyBoardParams(InitParams);
        }


        /// <summary>
        /// Обработка отмены редактирования.
        /// </summary>
        protected virtual void CancelRequested()
        {
            ApplyBoardParams(InitParams);
        }

        /// <summary>
        /// Обработка принятия изменений.
        /// </summary>
        protected virtual void ApplyRequested()
        {
            // Accepting the edit makes the current parameters the new baseline, so a later cancel
            // goes back to them and not to the parameters from construction.
            InitParams = BoardParams;
            ApplyBoardParams(InitParams);
            switchBoardTo(_board);
        }

        /// <summary>
        /// Тип информер-боарда
        /// </summary>
        protected BoardType BoardType => InitParams.BoardType;
        /// <summary>
        /// изменение параметров информ-боарда
        /// </summary>
        protected virtual void ApplyBoardParams(IBoardParams boardParams)
        {
            if (_editor == null || boardParams == null)
                return;

            _editor.HidePanel = boardParams.HidePanel;

            setBoardContainerAllowedHide(boardParams.HidePanel);
        }

        /// <summary>
        /// переключение информ-боарда
        /// </summary>
        /// <param name="board">информ-боард</param>
        private void switchBoardTo(IBaseBoard board)
        {
            // Only the two views this controller owns can be shown, and assigning to Board happens
            // only on a change. A null editor makes a request for edit mode do nothing.
            if (board != null && (board == _board || board == _editor))
            {
                if (BoardContainer != null && board != BoardContainer.Board)
                {
                    BoardContainer.Board = board;
                }
            }
        }

        #region Call

        /// <summary>
        /// уведомлене клика по информ-боарду
        /// </summary>
        protected void OnObjectClicked(object data)
        {
            CallHelper.Call(this, ObjectClicked, data);
        }
        /// <summary>
        /// уведомлене двойного клика 
        /// </summary>
        protected void OnObjectDoubleClicked(object data)
        {
            CallHelper.Call(this, ObjectDoubleClicked, data);
        }
        /// <summary>
        /// событие скрытие/показ боарда
        /// </summary>
        protected void OnHidingChanged(bool hide)
        {
            // Hiding changes both the visibility of the current view and the container flag before
            // subscribers are told.
            BoardContainer.Board.IsVisible = !hide;
            BoardContainer.IsHideNeeded = hide;
            CallHelper.Call(HidingChanged, this, hide);
        }

        /// <summary>
        /// Для поддержки возможности убирания контейнера информербора/корзины и вьюхи в режим перетаскивания 
        /// </summary>
        /// <param name="allowHide">Если false то контейнер нельзя будет скрыть перетаскиванием</param>
        private void setBoardContainerAllowedHide(bool allowHide)
        {
            // Whether the container may be hidden by dragging depends on both the layout-editing
            // mode of the view and the HidePanel parameter.
            BoardContainer.SetEditModeAndAllowedHide(MonitorView.MonitoringMode.IsLayoutEditing, allowHide);
        }
        #endregion

        #region Event handlers

        private void editor_CancelRequested(object sender, EventArgs e)
        {
            CancelRequested();
            trySwitchBoard(false);
        }

        private void editor_ApplyRequested(object sender, EventArgs e)
        {
            // The template is saved from the editor's current settings before ApplyRequested
            // overwrites InitParams with them.
            TemplateController.UpdateBoardTemplate(BoardType, BoardSettings.BoardParams);
            ApplyRequested();
            trySwitchBoard(false);
        }

        private void boardContainer_EditBoardRequested(object sender, EventArgs e)
        {
            trySwitchBoard(true);
        }

        private void boardContainer_RemoveBoardRequested(object sender, EventArgs e)
        {
            // In layout editing the board is removed from the grid. In normal monitoring the same
            // request only hides it.
            if (MonitorView.MonitoringMode.IsLayoutEditing)
            {
                onRemoveBoardRequest();
            }
            else
            {
                OnHidingChanged(true);
            }
        }

        /// <summary>
        /// Переключение интормера в зависимости от переданного флага и режима редактирования
        /// </summary>
        /// <param name="edit">true - переключит на редактор, если он есть, false - на просмотр, иначе ничего не произойдет</param>
        private void trySwitchBoard(bool edit)
        {
            switchBoardTo(edit ? _editor : _board);
            // BoardSettings builds a new object on every read from BoardParams and the view state
            // of the board, so this needs the board to be bound already.
            if (BoardSettings?.BoardParams != null)
                setBoardContainerAllowedHide(BoardSettings.BoardParams.HidePanel);
        }

        private void monitorView_MonitoringModeChanged(object sender, EventArgs e)
        {
            trySwitchBoard(false);
        }

        /// <summary>
        /// отправка запрос на удаление инфорборда
        /// </summary>
        private void onRemoveBoardRequest()
        {
            CallHelper.Call(RemoveBoardRequested, this, BoardContainer);
        }
        /// <summary>
        ///  Событие срабатывает на выбор темплейта информбоарда в списке
        /// </summary>
        private void editor_TemplateSelected(object sender, DataEventArgs<string> e)
        {
            // Choosing a template is assumed to have already loaded its values into the editor, so
            // the current parameters are re-applied to sync the hide settings.
            ApplyBoardParams(BoardSettings.BoardParams);
        }

        /// <summary>
        /// Событие срабатывает на удаление темплейта инфоборда из списка
        /// </summary>
        private void editor_TemplateRemoveRequested(object sender, DataEventArgs<string> e)
        {
            TemplateController.RemoveTemplate(BoardType, e.Data);
        }

        /// <summary>
        /// обновление списка темплейтов для инфоборда
        /// </summary>
        private void updateAvailableNameTemplates()
        {
            var availableNameTpls = TemplateController.GetAvailableBoardTemplates(BoardType);
            _editor?.SetAvailableTemplates(availableNameTpls);
        }

        /// <summary>
        /// событие изменения параметров темплейта инфоборда
        /// </summary>
        private void templateController_TemplateParamsUpdated(object sender, DataEventArgs<IBoardParams> e)
        {
            // Template events are broadcast for all boards, so only those for this board type are
            // handled, and only after the content is bound. The name match ignores case.
            if (_board == null || _editor == null || BoardType != e.Data.BoardType)
                return;
            if (string.Equals(_editor.BoardName, e.Data.Name, StringComparison.InvariantCultureIgnoreCase))
                ApplyBoardParams(e.Data);
            updateAvailableNameTemplates();
        }

        /// <summary>
        /// событие удаления темплейта инфоборда
        /// </summary>
        private void templateController_TemplateRemoved(object sender, DataEventArgs<Pair<BoardType, string>> e)
        {
            if (_board == null || _editor == null || BoardType != e.Data.First)
                return;
            if (string.Equals(_editor.BoardName, e.Data.Second, StringComparison.InvariantCultureIgnoreCase))
            {
                // When the template in use is removed, the board name is cleared so the editor no
                // longer refers to a template that is gone.
                _editor.BoardName = string.Empty;
                ApplyBoardParams(BoardSettings.BoardParams);
            }
            updateAvailableNameTemplates();
        }

        #endregion
    }
}
