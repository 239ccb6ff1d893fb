/*
 * Wraps one visual element of a detector as an editable node in the configuration tree. It tracks
 * its own edits through a modified flag and the descriptor's common settings, which HasChanges
 * combines with the base status. A pending removal is carried out only when changes are applied:
 * it deletes the element from the detector unit's collection and records success or failure in
 * CurrentState. Changing the Type property instead replaces the element at once and asks for the
 * object tree to be rebuilt around the new element.
 */
using System.Threading.Tasks;
using System;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.System.Configuration.Controllers.Detectors.Descriptors;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects
{
    /// <summary>
    /// <see cref="IConfigurableObjectWithVisualElement"/>
    /// </summary>
    public class VisualElementConfigurableObject : BaseConfigurableObject<IVisualElement>, IConfigurableObjectWithVisualElement
    {
        /// <summary>
        /// This is the same descriptor assigned to the base Descriptor property, kept typed so its
        /// settings, type lookup and element update can be reached without a cast.
        /// </summary>
        private readonly VisualElementTypeDescriptor _descriptor;
        /// <summary>
        /// Set by OnVisualElementChanged and cleared after apply or cancel. HasChanges reports it
        /// as a modification.
        /// </summary>
        private bool _isVisualElementModified;

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualElementConfigurableObject"/> class.
        /// </summary>
        /// <param name="visualElement">The visual element.</param>
        /// <param name="detector">The detector.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public VisualElementConfigurableObject(IVisualElement visualElement, IDetector2 detector)
            : base(
                visualElement, string.Empty, visualElement.GetLocalizedElementName(),
                DisplayableObjectType.VisualElementObject)
        {
            VisualElement = Guard.ArgumentNotNull(visualElement, "visual element");
            Detector = Guard.ArgumentNotNull(detector, "detector");
            // The descriptor is built from this element together with the full visual element
            // collection of the detector's unit.
            Descriptor = _descriptor = VisualElementTypeDescriptor.Create(visualElement, detector.Unit.VisualElements);
        }

        /// <summary>
        /// <see cref="IConfigurableObjectWithVisualElement.Detector"/>
        /// </summary>
        public IDetector2 Detector { get; private set; }

        /// <summary>
        /// <see cref="IConfigurableObjectWithVisualElement.VisualElement"/>
        /// </summary>
        public IVisualElement VisualElement { get; private set; }

        /// <summary>
        /// Main logic.
        /// </summary>
        /// <param name="progressTracker">assist method using for display progress state of changes commitment.</param>
        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            // On success the state moves to AddedToDeleting. A failure is registered and stored as
            // DeletingException instead of being thrown out of the apply.
            if (CurrentState == ConfigurableObjectState.Removing)
            {
                try
                {
                    Detector.Unit.VisualElements.Remove(VisualElement.GetUid());
                    CurrentState = ConfigurableObjectState.AddedToDeleting;
                }
                catch (Exception ex)
                {
                    Guard.RegisterException(ex, "[VisualElementConfigurableObject] Can not remove visual element.");
                    CurrentState = ConfigurableObjectState.DeletingException;
                }
            }

            // The modified flag is cleared whether or not a removal took place, and before the
            // base apply runs.
            setVisualElementModifyingStatus(false);
            await base.ProcessApplyChanges(progressTracker);
        }

        /// <summary>
        /// <see cref="IConfigurableObject"/>
        /// </summary>
        public override void CancelChanges()
        {
            // Cancel restores the normal state whatever the current state is, and reloads the common
            // settings before the flag is cleared so that HasChanges sees the restored values.
            CurrentState = ConfigurableObjectState.Normal;
            _descriptor.Settings.Update();
            setVisualElementModifyingStatus(false);
            base.CancelChanges();
        }

        /// <summary>
        /// <see cref="IConfigurableObjectWithVisualElement.OnVisualElementChanged"/>.
        /// </summary>
        public void OnVisualElementChanged()
        {
            setVisualElementModifyingStatus(true);
        }

        /// <summary>
        /// Points both BusinessObject and VisualElement at another element and rebuilds the
        /// descriptor against the given collection. The modified flag and CurrentState are left
        /// unchanged.
        /// </summary>
        public void UpdateBusinessObject(IVisualElement visualElement, IUnitCollection<IVisualElement> visualElements)
        {
            BusinessObject = visualElement;
            VisualElement = visualElement;
            _descriptor.UpdateVisualElement(visualElement, visualElements);
        }

        protected override void OnObjectPropertyChanged(
            IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs e)
        {
            // The element is replaced with one whose type matches the new name before the base
            // handler sees the property change.
            if (e.PropertyName == "Type")
            {
                replaceVisualElement(_descriptor.GetElementTypeByName(e.Value.ToString()));
            }
            base.OnObjectPropertyChanged(descriptor, e);
        }

        /// <summary>
        /// <see cref="BaseConfigurableObject{IVisualElement}" />.
        /// </summary>
        protected override EditingStatus HasChanges()
        {
            // The three statuses are OR-combined. For example, if only the common settings
            // changed, the result is still a modified status.
            var visualElementModifyingStatus = EditingStatus.GetModifiedStatus(_isVisualElementModified);

            var commonSettingsModifyingStatus = EditingStatus.GetModifiedStatus(_descriptor.Settings.IsModified);

            return base.HasChanges() | visualElementModifyingStatus | commonSettingsModifyingStatus;
        }

        private void replaceVisualElement(IUnitCollectionItemFactory newVisualElementType)
        {
            // The detector's node is looked up in the root tree first. If it is missing, the
            // method returns before anything is removed, so the element stays in place.
            var parentObject = GetRoot().TryToGetItemBy(Detector);
            if (parentObject == null)
            {
                return;
            }

            // Unlike removal through ProcessApplyChanges, the old element leaves the unit's
            // collection immediately, and the detector then creates the replacement of the
            // requested type.
            Detector.Unit.VisualElements.Remove(VisualElement.GetUid());
            var newVisualElement = Detector.CreateVisualElementWithType(newVisualElementType);

            // The replacement's node is found under the detector's node and passed along with the
            // tree reinitialization request.
            IConfigurableObject addedConfigurableObject = parentObject.TryToGetItemBy(newVisualElement);
            OnReinitializeObjectTreeRequested(addedConfigurableObject);
        }

        private void setVisualElementModifyingStatus(bool isModified)
        {
            // The flag is stored before UpdateEditingStatus runs, so the refreshed status sees the
            // new value.
            _isVisualElementModified = isModified;
            UpdateEditingStatus();
        }
    }
}
