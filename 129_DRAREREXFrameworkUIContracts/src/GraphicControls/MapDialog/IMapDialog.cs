/*
 * Map dialog: Show takes an owner and an onClosed callback that receives the dialog, and
 * MapNameValidating handlers may set Cancel on the event arguments.
 */
using System;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MapDialog {
    public interface IMapDialog : IDialog {
        IMap Map { get; }
        void Show(IMouseSupport owner, Action<IMapDialog> onClosed);
        event EventHandler<CancelEventArgs> MapNameValidating;
    }
}
