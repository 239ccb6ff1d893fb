namespace DRAREREX.Framework.UI.GraphicControls.Combobox
{
    using Contracts.Factories;
    using Contracts.GraphicControls;
    using Contracts.GraphicControls.Combobox;
    using Utility;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Класс для отображения меню с элементами выбора, который поддерживает блокировку элементов вне красного интервала
    /// </summary>
    public class ComboboxIntervalMenu : ComboboxMenu, IComboboxIntervalMenu
    {
        private int _topIntervalIndex;
        private int _bottomIntervalIndex;

        /// <summary>
        /// Фоновое изображение для элементов вне интервала
        /// </summary>
        public CompositeBackgroundImage NotInIntervalItemBackground { get; set; }

        /// <summary>
        /// Создает экземпляр класса Combobox по заданной спецификации
        /// </summary>
        /// <param name="skinId">Скин</param>
        /// <param name="controlsFactory">Фабрика для создания элементов выпадающего меню</param>
        /// <param name="renderer">Класс рендерера</param> 
        /// <param name="visibilityStrategy">Strategy to choose how to control visibility</param>
        public ComboboxIntervalMenu(string skinId, IGraphicControlsFactory controlsFactory, IGraphicControlRenderer renderer, IComboboxMenuVisibilityStrategy visibilityStrategy)
            : base(skinId, controlsFactory, renderer, visibilityStrategy)
        { }

        /// <summary>
        /// Обновляет список элементов. Перерисовывает меню на сброшенной позиции.
        /// </summary>
        public void UpdateItems(global::System.Collections.Generic.IDictionary<object, string> items, int topIndex, int bottomIndex)
        {
            // The items are replaced first so that Count reflects the new list before the interval
            // is clamped against it.
            UpdateItems(items);
            SetInterval(topIndex, bottomIndex);

            // Index 0 is skipped because the menu already starts at the top after the reset;
            // out-of-range indexes are ignored.
            if(topIndex > 0 && topIndex < Count)
            {
                var ci = (IComboboxItem)GetControlBy(topIndex);
                ScrollToElement(ci, false);
            }
        }

        /// <summary>
        /// Устанавливает интервал индексов
        /// </summary>
        public void SetInterval(int topIndex, int bottomIndex)
        {
            // With no items there is nothing to clamp against and Count - 1 would be negative, so
            // the previous interval is kept.
            if(Count <= 0)
            {
                return;
            }

            _topIntervalIndex = MathHelper.FitToInterval<int>(topIndex, 0, Count - 1);
            _bottomIntervalIndex = MathHelper.FitToInterval<int>(bottomIndex, 0, Count - 1);

            // An empty or inverted interval, for example top 5 and bottom 5, or top 7 and bottom
            // 3, is treated as no limit: every item counts as inside.
            if(_bottomIntervalIndex <= _topIntervalIndex)
            {
                _topIntervalIndex = 0;
                _bottomIntervalIndex = Count - 1;
            }

            UpdateItemsBackground();
        }

        /// <summary>
        /// Обновить фон одного элемента
        /// </summary>
        /// <param name="item">Элемент, чей фон будет обновлен</param>
        protected override void UpdateItemBackground(IComboboxItem item)
        {
            // The base background is applied first and then overridden only for items outside the
            // interval, so items inside keep the normal look.
            base.UpdateItemBackground(item);

            var itemIndex = IndexOf(item);

            if(itemIndex < _topIntervalIndex || itemIndex > _bottomIntervalIndex)
            {
                item.SetBackgroundImage(NotInIntervalItemBackground);
            }
        }

        /// <summary>
        /// Вызывается после применения скина
        /// </summary>
        protected override void OnSkinApplied()
        {
            // Skin application can reset item backgrounds, so the out-of-interval backgrounds are
            // reapplied afterwards.
            base.OnSkinApplied();

            // обновить фоны элементов после применения скина
            UpdateItemsBackground();
        }
    }
}
