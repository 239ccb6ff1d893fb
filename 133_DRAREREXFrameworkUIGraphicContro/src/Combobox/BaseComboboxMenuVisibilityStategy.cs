using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.GraphicControls.Combobox
{
    /// <summary>
    /// Базовый класс для стратегии видимости выпадающего меню
    /// </summary>
    public class BaseComboboxMenuVisibilityStategy : IComboboxMenuVisibilityStrategy        
    {
        /// <summary>
        /// Выпадающее меню
        /// </summary>
        protected IComboboxMenu ComboboxMenu;        

        private readonly IGlobalEvents _globalEvents;

        /// <summary>
        /// Родительский контрол, предоставленный наружу через
        /// интерфейс можно назвать прокси-контролом: кроме методов
        /// выпадающего меню он еще предоставляет унифицированный способ
        /// работы с видимостью и методами выделения
        /// </summary>
        private readonly IWidget _realParentControl;

        /// <summary>
        /// Создает экземпляр типа <see cref="BaseComboboxMenuVisibilityStategy"/>
        /// </summary>
        /// <param name="realParentControl">Прокси-контрол для класса, комбинирующего комбобокс и менюшку</param>
        public BaseComboboxMenuVisibilityStategy(IWidget realParentControl)
        {
            // Resolved through the service locator, so one must be registered before any strategy
            // is created.
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            _realParentControl = Guard.ArgumentNotNull(realParentControl, "realParentControl");            
            _realParentControl.VisibleChanged += realParentControl_VisibleChanged;
        }

        /// <summary>
        /// Выполняет необходимые операции при присоединении выпадающего меню к стратегии
        /// </summary>
        /// <param name="comboboxMenu">Выпадающее меню</param>
        public void SetComboboxMenu(IComboboxMenu comboboxMenu)
        {
            if (ComboboxMenu != null)
            {
                // A second menu would leave handlers attached to the first one, so reassignment is
                // refused.
                Guard.LogAndFail("[BaseComboboxMenuVisibilityStategy] SetComboboxMenu: comboboxMenu can be assigned only once");
                return;
            }

            ComboboxMenu = comboboxMenu;
            // The menu starts hidden; the global mouse hook is attached only when it becomes
            // visible.
            ComboboxMenu.IsVisible = false;
            ComboboxMenu.ItemSelected += ComboboxMenu_ItemSelected;
            ComboboxMenu.RelatedControlKeyDown += comboboxMenu_RelatedControlKeyDown;
            ComboboxMenu.VisibleChanged += ComboboxMenu_VisibleChanged;
            ComboboxMenu.DropDownControlMouseClick += comboboxMenu_DropDownControlMouseClick;
        }
        
        /// <summary>
        /// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов.
        /// </summary>
        public virtual void Dispose()
        {
            // Removing a handler that was never added is harmless, so this is done whatever the
            // menu's state.
            _globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;            
            _realParentControl.VisibleChanged -= realParentControl_VisibleChanged;
        }

        /// <summary>
        /// Предоставляет возможность обработки факта выбора элемента выпадающего меню.
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Информация о событии</param>
        protected virtual void ComboboxMenu_ItemSelected(object sender, DataEventArgs<IComboboxItem> e)
        {
            ComboboxMenu.IsVisible = false;
        }

        /// <summary>
        /// Метод позволяет определить, можно ли сейчас отобразить выпадающее меню  
        /// </summary>
        /// <returns>Можно ли отобразить выпадающее меню</returns>
        protected virtual bool GetDropDownAllowed()
        {
            return ComboboxMenu.IsDropDownAllowed;
        }

        /// <summary>
        /// Метод в зависимости от видимости необходимости включает отображение выпадающего меню и выключает
        /// </summary>
        /// <param name="isVisible">Основное условие изменения видимости выпадающего меню, без уточняющих ограничений</param>
        protected void TryChangeDropdownVisibility(bool isVisible)
        {            
            // Hiding is always allowed; showing also requires GetDropDownAllowed, which derived
            // strategies can narrow.
            ComboboxMenu.IsVisible = isVisible && GetDropDownAllowed();
        }

        private void ComboboxMenu_VisibleChanged(object sender, EventArgs e)
        {
            if (ComboboxMenu.IsVisible)
            {
                // The global hook lives only while the menu is open, so outside clicks cost
                // nothing when it is closed.
                _globalEvents.GlobalMouseDown += globalEvents_GlobalMouseDown;
            }
            else
            {
                _globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;                
            }
        }

        private void comboboxMenu_RelatedControlKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Escape:
                    ComboboxMenu.IsVisible = false;
                    break;
                case Keys.Up:
                case Keys.Down:
                    // Arrow keys only open the menu; they never close it.
                    TryChangeDropdownVisibility(true);
                    break;
            }
        }

        private void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
        {
            // Clicks on the drop-down control are left to its own click handler, which toggles the
            // menu; closing here as well would reopen it.
            if (e.ControlWithMouse == ComboboxMenu.DropDownControl)
            {
                return;
            }

            // Clicks inside the menu or its descendants keep it open; anything else closes it.
            if (!e.ControlWithMouse.IsAncestor(ComboboxMenu, true))
            {
                ComboboxMenu.IsVisible = false;
            }
        }   
     
        private void comboboxMenu_DropDownControlMouseClick(object sender, ChainedMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Left click toggles; an open menu always closes, and opening still depends on
                // GetDropDownAllowed.
                TryChangeDropdownVisibility(!ComboboxMenu.IsVisible);
            }                   
        }

        private void realParentControl_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding the owner closes the menu; showing it again does not reopen it.
            if (!_realParentControl.IsVisible)
            {
                ComboboxMenu.IsVisible = false;
            }
        }
    }
}
