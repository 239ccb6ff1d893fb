/*
 * Wraps a hot-key command with optional, changeable data and an IsHandled flag that starts false;
 * its text form is the command's own.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.Joystick
{
    public class HotKeyCommandEventArgs : EventArgs
	{
        #region Properties

        public bool IsHandled { get; set; }

        #endregion Properties

        #region Constructors

        public HotKeyCommandEventArgs(IHotKeyCommand hkCommand, object data = null)
		{
			Command = hkCommand;
            Data = data;
            IsHandled = false;
		}

		#endregion Constructors

		#region Methods

		public override string ToString()
		{
			// The constructor does not check the command, so a null command makes this call throw.
			return Command.ToString();
		}

		public IHotKeyCommand Command { get; private set; }

        public object Data { get; set; }

		#endregion Methods
	}
}
