/*
 * Base of every save step: ActionIfShouldBe runs Action only when ShallActionBeCalled is true.
 */
namespace DRAREREX.Application.LogRotate.UpdateConfig.SaveCommands
{
    public abstract class SaveCommand
    {
        public abstract bool ShallActionBeCalled { get; }

        protected abstract void Action();
        
        public void ActionIfShouldBe()
        {
            if (ShallActionBeCalled)
            {
                Action();
            }
        }
    }
}
