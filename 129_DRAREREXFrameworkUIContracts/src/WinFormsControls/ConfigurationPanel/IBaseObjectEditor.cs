/*
 * Declares a themeable editor control that is bound to an object, which DataSource then exposes,
 * and is detached with Unbind. It also supports BeginInit and EndInit batching.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System.ComponentModel;

    using ThemeManagement;

    public interface IBaseObjectEditor : IWinFormsControl, ISupportInitialize, IThemeable
    {
        object DataSource { get; }

        void Bind(object dataSource);

        void Unbind();

        void ApplySkin();
    }
}
