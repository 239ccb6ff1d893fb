/*
 * Contract for a date-time picker panel that can save and restore focus and signals when a
 * selection is finished.
 */
using System;
using DRAREREX.Framework.Utility;
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.DateTimePickerControl
{
    public interface IDateTimePickerPanel : IWinFormsControl
    {
        event DataEventHandler<bool> SelectFinished;
        void SaveFocus();
        void RestoreFocus();
        DateTime Value{ get; set; }
    }
}
