namespace DRAREREX.Framework.UI.GraphicControls.MonitorConfiguration
{
    using global::System.Collections.Generic;
    using global::System.Drawing;

    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.MonitorConfiguration;
    using DRAREREX.Framework.UI.LocalizableResources;
    using Button = DRAREREX.Framework.UI.GraphicControls.Button.SimpleButton;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.BaseUtils;

    /// <summary>
    /// Контрол-кнопка, показывающая конфигурация мониторов, в которых отображаются
    /// видеокональные виджеты.
    /// </summary>
    public class MonitorConfigurationButton : Button, IMonitorConfigurationButton
    {
        /// <summary>
        /// Отрисовщик контрола.
        /// </summary>
        private readonly IMonitorConfigurationButtonRenderer _renderer;

        /// <summary>
        /// Параметры конфигурации мониторов.
        /// </summary>
        private IList<Monitor> _configuration;

        /// <summary>
        /// Суммарное соотношение сторон всех мониторов.
        /// </summary>
        private float _totalAspectRatio;

        /// <summary>
        /// Инициализирует новый экземпляр класса
        /// </summary>
        /// <param name="skinId">Идентификатор скина контрола.</param>
        /// <param name="factory">Фабрика графических контролов.</param>
        /// <param name="renderer">Отрисовщик контрола.</param>
        public MonitorConfigurationButton(
            string skinId, 
            IGraphicControlsFactory factory,
            IMonitorConfigurationButtonRenderer renderer) : base(skinId, factory, renderer)
        {
            // The renderer is kept separately from the base class so that OnDraw and
            // SetMonitorConfiguration can call the monitor-specific Draw and InvalidateCache.
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");

            ToolTipInfo.Title = StringResources.MonitorConfigurationButton_TooltipTitle;
        }

        /// <summary>
        /// Битмап с конфигурацией мониторов.
        /// </summary>
        public Bitmap MonitorConfigurationBitmap { get; private set; }

        /// <summary>
        /// Битмап фона активного монитора.
        /// </summary>
        public Bitmap ActiveMonitorBackground { get; set; }

        /// <summary>
        /// Битмап фона неактивного монитора.
        /// </summary>
        public Bitmap InactiveMonitorBackground { get; set; }

        /// <summary>
        /// Битмап фона главного монитора.
        /// </summary>
        public Bitmap MainMonitorBackground { get; set; }

        /// <summary>
        /// Рисует контрол.
        /// </summary>
        /// <param name="graphics">Область отрисовки слоя.</param>
        /// <param name="selector">Селектор слоя.</param>
        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            // The base button is drawn first, so the monitor sketch drawn by the renderer ends up
            // on top of it.
            base.OnDraw(graphics, selector);

            _renderer.Draw(this);
        }

        /// <summary>
        /// Освобождает все ресурсы, используемые контролом.
        /// </summary>
        public override void Dispose()
        {
            // The bitmap is null only until the first SetMonitorConfiguration call, so a control
            // that never got a configuration can still be disposed.
            if (MonitorConfigurationBitmap != null)
            {
                MonitorConfigurationBitmap.Dispose();
            }

            base.Dispose();
        }

        /// <summary>
        /// Вызывает изменение размера клиента, определяет новый
        /// битмап для представления конфигурации мониторов.
        /// </summary>
        protected override void OnClientSizeChanged()
        {
            // A resize rebuilds the bitmap from the stored configuration, because the bitmap is
            // sized to the client area and would otherwise keep its old dimensions.
            if (_configuration != null)
            {
                SetMonitorConfiguration(_configuration, _totalAspectRatio);
            }

            base.OnClientSizeChanged();
        }

        /// <summary>
        /// Устанавливает конфигурацию мониторов.
        /// </summary>
        /// <param name="configuration">Конфигурация мониторов.</param>
        /// <param name="totalAspectRatio">Суммарное соотношение сторон всех мониторов.</param>
        public void SetMonitorConfiguration(IList<Monitor> configuration, float totalAspectRatio)
        {
            // Both values are stored so that OnClientSizeChanged can redraw with the same
            // configuration at the new size.
            _configuration = configuration;
            _totalAspectRatio = totalAspectRatio;

            // The old bitmap is disposed before it is replaced, so each call holds at most one GDI
            // bitmap.
            if (MonitorConfigurationBitmap != null)
            {
                MonitorConfigurationBitmap.Dispose();
                MonitorConfigurationBitmap = null;
            }

            MonitorConfigurationBitmap = getNewMonitorConfigurationBitmap();

            // The renderer cache is cleared so the next draw uses the new bitmap instead of a
            // cached image of the old one.
            _renderer.InvalidateCache();
            Invalidate();
        }

        /// <summary>
        /// Возвращает битмап для отрисовки конфигурации мониторов.
        /// </summary>
        /// <returns>Битмап для отрисовки конфигурации мониторов.</returns>
        private Bitmap getNewMonitorConfigurationBitmap()
        {
            // A zero client size yields a 1x1 placeholder, because a Bitmap with a zero dimension
            // throws and drawBitmap would have no area to fill.
            if (ClientSize.Width == 0 || ClientSize.Height == 0)
            {
                return new Bitmap(1, 1);
            }

            // Five pixels of margin are left on each side, and the size is fitted to the total
            // aspect ratio. For example, a 110x60 client gives a 100x50 area before the fit.
            var size = VideoHelper.CorrectVideoSize(
                ClientSize.Width - 10, 
                ClientSize.Height - 10, 
                _totalAspectRatio);

            // The float size is truncated to whole pixels, and monitor rectangles are scaled from
            // this truncated size.
            var bitmap = new Bitmap((int)size.Width, (int)size.Height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                drawBitmap(graphics, bitmap.Size);
            }

            return bitmap;
        }

        /// <summary>
        /// Отрисовывает конфигурацию мониторов в переданном <paramref name="graphics"/>.
        /// </summary>
        /// <param name="graphics"><see cref="Graphics"/>, в который осуществляется отрисовка.</param>
        /// <param name="size">Размеры битмапа отображения.</param>
        private void drawBitmap(Graphics graphics, Size size)
        {
            // A null configuration throws here, so SetMonitorConfiguration must receive a list
            // before the client area becomes non-empty.
            var blackPen = new Pen(Color.Black);
            var orangePen = new Pen(Color.FromArgb(255, 127, 0));
            foreach (var monitor in _configuration)
            {
                var pen = blackPen;
                // Monitor bounds are fractions of the whole layout. For example, Left 0.5 on a
                // 100-pixel-wide bitmap gives x = 50.
                var left = monitor.Bounds.Left * size.Width;
                var top = monitor.Bounds.Top * size.Height;
                var right = monitor.Bounds.Right * size.Width;
                var bottom = monitor.Bounds.Bottom * size.Height;
                var width = right - left;
                var height = bottom - top;

                // The main-form check comes before the active check, so a main monitor that is
                // also active keeps the black frame.
                if (monitor.IsMainForm)
                {
                    graphics.DrawImage(MainMonitorBackground, left, top, width, height);
                }
                else if (monitor.IsActive)
                {
                    graphics.DrawImage(ActiveMonitorBackground, left, top, width, height);
                    pen = orangePen;
                }
                else
                {
                    graphics.DrawImage(InactiveMonitorBackground, left, top, width, height);
                }

                // One pixel is taken off the width and height so the right and bottom edges of the
                // frame stay inside the monitor's area.
                graphics.DrawRectangle(pen, left, top, width - 1, height - 1);
            }

            orangePen.Dispose();
            blackPen.Dispose();
        }
    }
}
