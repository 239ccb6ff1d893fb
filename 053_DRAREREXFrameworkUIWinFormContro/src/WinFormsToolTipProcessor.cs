namespace DRAREREX.Framework.UI.WinFormControls
{
    using System;
    using System.Drawing;
    using System.Reactive.Disposables;
    using System.Reactive.Threading.Tasks;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;

    /// <summary>
    /// Инструмент создания и управления всплывающими подсказками
    /// </summary>
    public class WinFormsToolTipProcessor : IToolTipProcessor, IDisposable
    {
        private readonly ToolTip _toolTip;
        private Control _parentControl;
        private IMouseSupport _currentControl;
        private Point _lastMouseLocation;
        private CancellationTokenSource _processToken;
        private readonly CompositeDisposable _cleanup;

        /// <summary>
        /// Признак что подсказки вообще обрабатываются
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Hints are shown over parentControl; processing starts enabled.
        /// </summary>
        public WinFormsToolTipProcessor(Control parentControl)
        {
            _parentControl = parentControl;
            _toolTip = new ToolTip();
            _cleanup = new CompositeDisposable();
            IsEnabled = true;
        }

        /// <summary>
        /// Обработать перемещение курсора
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Параметры события</param>
        public void ProcessMouseMove(IMouseSupport sender, MouseEventArgs e)
        {
            // Without a live parent control there is nowhere to show a hint, so the move is
            // ignored and no state changes.
            if (_parentControl == null || _parentControl.IsDisposed)
            {
                return;
            }

            // When processing is disabled or the sender is null, any visible hint is hidden and
            // its pending delay is cancelled.
            if (!IsEnabled || sender == null)
            {
                hideToolTip();
                return;
            }

            // The cursor position is kept so the hint text can be taken for the point under the
            // cursor when the hint is finally shown.
            _lastMouseLocation = e.Location;

            // Проверяем, нужно ли показывать подсказку для данного контрола
            if (!isTooltipEnabledForControl(sender))
            {
                hideToolTip();
                return;
            }

            // A new delay starts only when the cursor enters a different control. Moves within the
            // same control leave the running delay alone.
            if (_currentControl != sender)
            {
                _currentControl = sender;
                // The new source is stored before the old one is cancelled and disposed, so
                // _processToken never points at a disposed source.
                CancellationTokenSource previousToken = _processToken;

                _processToken = new CancellationTokenSource();

                previousToken?.Cancel();
                previousToken?.Dispose();

                // This call is not awaited. Cancellation and disposal exceptions are caught inside
                // the method.
                showToolTipWithDelayAsync(sender, _processToken.Token);
            }
        }

        /// <summary>
        /// Обработать нажатие кнопки мыши
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Параметры события</param>
        public void ProcessMouseDown(IMouseSupport sender, MouseEventArgs e)
        {
            // Any press hides the hint and clears the current control, so the next move starts a
            // fresh delay.
            hideToolTip();
        }

        /// <summary>
        /// Обработать отпускание кнопки мыши
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Параметры события</param>
        public void ProcessMouseUp(IMouseSupport sender, MouseEventArgs e)
        {
            // Подсказки не зависят от отпускания кнопок мыши
        }

        /// <summary>
        /// Установить окно в котором будут показываться подсказки
        /// </summary>
        /// <param name="rootPane">Окно, в котором будут показываться подсказки</param>
        public void SetRootPane(IBaseRootPane rootPane)
        {
            // Windows Forms контрол не требует дополнительной настройки
        }

        /// <summary>
        /// Принудительно отображает подсказку для заданного контрола, игнорируя задержку
        /// </summary>
        /// <param name="rootControl">Контрол, для которого нужно показать подсказку</param>
        public void ForceShow(IGraphicControl rootControl)
        {
            // Only controls that take mouse input and have hints enabled can be forced. Other
            // controls are ignored without an error.
            if (!(rootControl is IMouseSupport control) || !isTooltipEnabledForControl(control))
            {
                return;
            }

            // The control is recorded as current so hideToolTip can clear it later, as it does for
            // a delayed hint.
            _currentControl = control;
            showToolTipImmediate(control);
        }

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        public void Dispose()
        {
            // Cancel comes before Dispose, so a pending delay ends through cancellation.
            _processToken?.Cancel();
            _processToken?.Dispose();
            _cleanup?.Dispose();
        }

        /// <summary>
        /// Проверить, включена ли подсказка для данного контрола
        /// </summary>
        private bool isTooltipEnabledForControl(IMouseSupport control)
        {
            // A control with no hint info counts as disabled.
            return control?.ToolTipInfo?.IsEnabled == true;
        }

        /// <summary>
        /// Показать подсказку с задержкой
        /// </summary>
        private async Task showToolTipWithDelayAsync(IMouseSupport control, CancellationToken token)
        {
            try
            {
                // The token may already be cancelled by the time this method starts.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Задержка перед показом подсказки
                if (control.ToolTipInfo.InitialDelay > 0)
                {
                    // A zero or negative delay shows the hint at once. On cancellation this throws
                    // TaskCanceledException, which is caught below.
                    await Task.Delay(control.ToolTipInfo.InitialDelay, token);
                }

                // Проверяем, что курсор все еще над тем же контролом
                if (token.IsCancellationRequested || _currentControl != control)
                {
                    // During the delay the cursor may have left the control or moved to another
                    // one. In that case the hint is not shown.
                    return;
                }

                showToolTipImmediate(control);
            }
            catch (TaskCanceledException)
            {
                // Игнорируем отмену задачи
            }
            catch (ObjectDisposedException)
            {
                // Игнорируем, если объект был освобожден
            }
        }

        /// <summary>
        /// Показать подсказку немедленно
        /// </summary>
        private void showToolTipImmediate(IMouseSupport control)
        {
            if (control?.ToolTipInfo == null)
            {
                return;
            }

            // Проверяем, что родительский контрол валиден
            if (_parentControl == null || _parentControl.IsDisposed)
            {
                return;
            }

            // Получаем заголовок и текст подсказки
            (string title, string text) = control.ToolTipInfo.GetTitleAndText(_lastMouseLocation);

            // Если заголовок пустой, то скрываем подсказку
            if (string.IsNullOrEmpty(title))
            {
                // An empty title means there is nothing to show at this point, so any visible hint
                // is hidden.
                hideToolTip();
                return;
            }

            // Формируем полный текст подсказки
            string fullToolTipText = title;
            if (!string.IsNullOrEmpty(text))
            {
                // For example, title "Save" and text "Ctrl+S" give "Save\nCtrl+S". Without text,
                // only the title is shown.
                fullToolTipText = title + "\n" + text;
            }

            // Устанавливаем подсказку для всего контрола
            _toolTip.SetToolTip(_parentControl, fullToolTipText);
            
            _toolTip.SetToolTip(_parentControl, fullToolTipText);
        }

        /// <summary>
        /// Скрыть подсказку
        /// </summary>
        private void hideToolTip()
        {
            // Clearing the current control means the next move over any control starts a new
            // delay.
            if (_currentControl != null)
            {
                _processToken?.Cancel();
                _currentControl = null;
            }

            // Скрываем подсказку
            if (_parentControl != null && !_parentControl.IsDisposed)
            {
                // The parent is checked first because a disposed control cannot host a hint.
                _toolTip.Hide(_parentControl);
            }
        }

        /// <summary>
        /// Освободить подсказку и отвязаться от родительского контрола
        /// </summary>
        private void releaseToolTip()
        {
            _parentControl = null;
            _toolTip?.Dispose();
        }
    }
}
