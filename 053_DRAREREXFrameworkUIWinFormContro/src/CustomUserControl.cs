/*
 * Abstract UserControl base that runs CommonMethods.CtorInit on every new instance.
 */
namespace DRAREREX.Framework.UI.WinFormControls
{
    using System.Windows.Forms;
    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.WinFormControls.CustomBaseControls.Internal;

    /// <summary>
    /// Пользовательский контрол.
    /// </summary>
    public abstract class CustomUserControl : UserControl
    {
        /// <summary>
        /// Создает новый экземпляр класса <see cref="CustomUserControl"/>.
        /// </summary>
        protected CustomUserControl()
        {
            CommonMethods.CtorInit(this);
        }

        /// <summary>
        /// WithContext(this) is called on each access; no logger is stored in a field.
        /// </summary>
        protected ILogger Log => global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);
    }
}
