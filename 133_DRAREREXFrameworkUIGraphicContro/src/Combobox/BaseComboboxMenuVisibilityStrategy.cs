/*
 * Shows and hides a combobox menu in response to events. The constructor subscribes to the parent
 * widget's visibility, and SetComboboxMenu attaches the menu once and starts it hidden. While the
 * menu is visible, the strategy listens to global mouse-down so that a click elsewhere can close
 * the menu, and it stops listening when the menu hides. Arrow keys, Escape, drop-down clicks and
 * item selection open or close the menu. Every opening must pass GetDropDownAllowed, which
 * subclasses can narrow. Dispose removes the global and parent handlers.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Combobox
{
    using global::System.Windows.Forms;
    using Contracts.GraphicControls;
    using Contracts.GraphicControls.Combobox;
    using Contracts.GraphicControls.Widget;
    using BaseUtils;
    using BaseUtils.Logging;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;

    public class BaseComboboxMenuVisibilityStrategy : IComboboxMenuVisibilityStrategy
    {
        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext<BaseComboboxMenuVisibilityStrategy>();

        /// <summary>
        /// Set once by SetComboboxMenu; the handlers below use it without a null check.
        /// </summary>
        protected IComboboxMenu ComboboxMenu;
        private readonly IGlobalEvents _globalEvents;
        private readonly IWidget _realParentControl;

        public BaseComboboxMenuVisibilityStrategy(IWidget realParentControl)
        {
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();

            _realParentControl = Guard.ArgumentNotNull(realParentControl, "realParentControl");

            _realParentControl.VisibleChanged += realParentControl_VisibleChanged;
        }

        public void SetComboboxMenu(IComboboxMenu comboboxMenu)
        {
            // A second call is logged and ignored, so the first menu keeps its handlers.
            if (ComboboxMenu != null)
            {
                Log.Error("SetComboboxMenu: comboboxMenu can be assigned only once");
                return;
            }

            ComboboxMenu = comboboxMenu;

            // The menu is hidden before VisibleChanged is hooked, so this first change does not
            // reach ComboboxMenu_VisibleChanged.
            ComboboxMenu.IsVisible = false;
            ComboboxMenu.ItemSelected += comboboxMenu_ItemSelected;
            ComboboxMenu.RelatedControlKeyDown += comboboxMenu_RelatedControlKeyDown;
            ComboboxMenu.VisibleChanged += ComboboxMenu_VisibleChanged;
            ComboboxMenu.DropDownControlMouseClick += comboboxMenu_DropDownControlMouseClick;
        }


        public virtual void Dispose()
        {
            _globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;
            _realParentControl.VisibleChanged -= realParentControl_VisibleChanged;
        }

        private void comboboxMenu_ItemSelected(object sender, DRAREREX.Framework.Utility.DataEventArgs<IComboboxItem> e)
        {
            ComboboxMenu.IsVisible = false;
        }

        protected virtual bool GetDropDownAllowed()
        {
            return ComboboxMenu.IsDropDownAllowed;
        }

        protected void TryChangeDropdownVisibility(bool isVisible)
        {
            // Closing (false) always goes through; opening also needs GetDropDownAllowed to return
            // true.
            ComboboxMenu.IsVisible = isVisible && GetDropDownAllowed();
        }

        private void ComboboxMenu_VisibleChanged(object sender, global::System.EventArgs e)
        {
            // Global mouse-down is watched only while the menu is open.
            if (ComboboxMenu.IsVisible)
            {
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
                    TryChangeDropdownVisibility(true);
                    break;
            }
        }

        private void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
        {
            // Clicks on the drop-down control are skipped here, so the toggle in
            // comboboxMenu_DropDownControlMouseClick decides visibility.
            if (e.ControlWithMouse == ComboboxMenu.DropDownControl)
            {
                return;
            }

            // A press on a control that IsAncestor does not place under the menu closes it.
            if (!e.ControlWithMouse.IsAncestor(ComboboxMenu, true))
            {
                ComboboxMenu.IsVisible = false;
            }
        }

        private void comboboxMenu_DropDownControlMouseClick(object sender, ChainedMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A left click toggles the menu: an open menu closes, and a closed menu opens only
                // if allowed.
                TryChangeDropdownVisibility(!ComboboxMenu.IsVisible);
            }
        }

        private void realParentControl_VisibleChanged(object sender, global::System.EventArgs e)
        {
            // Hiding the parent widget also hides the menu, so the menu never stays open without
            // it.
            if (!_realParentControl.IsVisible)
            {
                ComboboxMenu.IsVisible = false;
            }
        }
    }
}
