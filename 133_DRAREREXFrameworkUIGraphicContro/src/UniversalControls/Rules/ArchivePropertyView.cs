/*
 * A component view that is always valid while disabled; otherwise its validity also needs the flag
 * set through SetValidState.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class ArchivePropertyView : ComponentPropertyView
    {
        protected override bool IsThisValid => !IsEnabled || base.IsThisValid && _isThisValid;

        public void SetValidState(bool state)
        {
            _isThisValid = state;
            UpdateValidationState();
        }

        private bool _isThisValid = true;
    }
}
