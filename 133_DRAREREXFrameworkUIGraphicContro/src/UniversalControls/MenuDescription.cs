/*
 * Describes what a menu item does: an action to run on click and, optionally, a submenu. The
 * submenu comes either from a constructor delegate or from a list of items. PopupMenu reads this
 * to draw the arrow, open submenus on hover and run actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class MenuDescription
    {
        public Action                     Action;
        public Func<Popup>                SubmenuConstructor;
        public IEnumerable<IItem>         SubmenuItems;

        /// <summary>
        /// The constructor delegate takes precedence; otherwise a PopupMenu is built from
        /// SubmenuItems, or null comes back when there are none.
        /// </summary>
        public Popup CreateSubmenu()
        {
            return SubmenuConstructor?.Invoke() ?? createPopupMenu();
        }

        public bool HasSubmenu => (SubmenuItems?.Any() ?? false) || SubmenuConstructor != null;

        private PopupMenu createPopupMenu()
        {
            return (SubmenuItems?.Any() == true)? new PopupMenu(SubmenuItems) : null;
        }
    }
}
