/*
 * Holds the three simple-button styles AlertButton chooses from: one for the normal state, one for
 * disabled and one for rollback or animation.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.AnimatedButton;

namespace DRAREREX.Framework.UI.GraphicControls.Button.AnimatedButton
{
    [global::System.Serializable]
    public class AlertButtonStyle : IAlertButtonStyle
    {
        public ISimpleButtonStyle RecordStyle { get; set; }

        public ISimpleButtonStyle DisabledStyle { get; set; }

        public ISimpleButtonStyle RollbackStyle { get; set; }
    }
}
