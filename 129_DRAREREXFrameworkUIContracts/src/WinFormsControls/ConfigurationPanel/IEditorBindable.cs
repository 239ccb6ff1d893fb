/*
 * An object that builds its own editor control from the given WinForms controls factory.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System.ComponentModel;

    using Factories;

    public interface IEditorBindable : INotifyPropertyChanged
    {
        IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory);
    }
}
