/*
 * Base class for the hot-key commands: each subclass must supply a localized name and may override
 * the defaults of an empty description, editable status and single-press key type.
 */
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands
{
    public abstract class GlobalHotKeyCommand: IHotKeyCommand
    {
        public abstract string LocalizedName { get; }

        /// <summary>
        /// Builds a logger that carries this command instance as its context on each read.
        /// </summary>
        protected ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        public virtual string LocalizedDescription { get { return string.Empty; } }

        /// <summary>
        /// Stays null unless a subclass assigns it, since only subclasses can set it.
        /// </summary>
        public SortedList<string, string> Parameters { get; protected set; }

        public virtual bool IsReadonly { get { return false; } }

        public virtual KeyPressedType KeyType { get { return KeyPressedType.Single; } }
    }
}
