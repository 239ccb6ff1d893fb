/*
 * Wraps a GuiMacro as a configurable tree item whose name, started flag and editing status all
 * come from the macro. It listens to the macro's EditingStatusChanged event to refresh its status,
 * moves that handler across Update, and detaches it on Dispose.
 */
using System;

using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.System.Configuration.Controllers.Programming {
    public class ProgrammingConfigurableObject : BaseConfigurableObject<GuiMacro> {
        public override string DisplayName {
            get => BusinessObject.Name;
            // The name always comes from the macro; assignments are ignored.
            set { }
        }
        public string Domain { get; }

        /// <summary>
        /// Any mode other than DISABLED counts as started.
        /// </summary>
        public override bool IsStarted => BusinessObject.Mode != GuiMacro.StartMode.DISABLED;

        public ProgrammingConfigurableObject(GuiMacro businessObject,
            DisplayableObjectType displayableObjectType, ConfigurableObjectState initialState, string domain)
            : base(businessObject, string.Empty, string.Empty, displayableObjectType, initialState) {

            Domain = domain;

            businessObject.EditingStatusChanged += businessObject_EditingStatusChanged;
        }

        void businessObject_EditingStatusChanged(object sender, EventArgs e) {
            UpdateEditingStatus();
        }

        protected override EditingStatus HasChanges() {
            // An item being removed always reports Changed. Otherwise the base status is combined
            // bitwise with the macro's own status.
            return CurrentState != ConfigurableObjectState.Removing ? base.HasChanges() | BusinessObject.EditingStatus : EditingStatus.Changed;
        }

        public override void Update(GuiMacro businessObject) {
            // The handler is detached from the macro held before base.Update and attached to the
            // one held after it, so only the current macro drives this item.
            BusinessObject.EditingStatusChanged -= businessObject_EditingStatusChanged;
            base.Update(businessObject);
            BusinessObject.EditingStatusChanged += businessObject_EditingStatusChanged;
        }

        protected override void OnUpdated() {
            base.OnUpdated();

            // Leaves Adding once the macro is no longer new, and Removing once it is no longer
            // deleted, returning to Normal. && binds tighter than ||, so each state pairs with its
            // own check.
            if (CurrentState == ConfigurableObjectState.Adding && !BusinessObject.IsNew ||
                CurrentState == ConfigurableObjectState.Removing && !BusinessObject.IsDeleted)
                CurrentState = ConfigurableObjectState.Normal;

            UpdateEditingStatus();
        }

        public override void Dispose() {
            BusinessObject.EditingStatusChanged -= businessObject_EditingStatusChanged;

            base.Dispose();
        }
    }
}
