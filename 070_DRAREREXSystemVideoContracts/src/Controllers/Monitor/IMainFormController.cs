/*
 * Adds to the base form controller a layouts-tab check and forced closing of the form.
 */
namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    public interface IMainFormController : IBaseFormController
    {
        bool IsLayoutsTabOpened { get; }

        void ForceFormClose();
    }
}
