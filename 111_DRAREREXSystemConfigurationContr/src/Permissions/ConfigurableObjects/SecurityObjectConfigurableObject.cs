/*
 * Base node for security objects: the descriptor supplies the node's name, its Sid-based unit uid
 * and the editable descriptor itself. The descriptor's IsCreating and IsRemoving flags set the
 * node's state on construction and on Update. In the other direction, moving the node into or out
 * of Removing writes IsRemoving back to the descriptor.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.BusinessLayer.Contracts.Security;

namespace DRAREREX.System.Configuration.Controllers.Permissions.ConfigurableObjects
{
    public class SecurityObjectConfigurableObject<T> : BaseConfigurableObject<T> where T : class, ISecurityObjectTypeDescriptor
    {
        #region Constructors

        /// <summary>
        /// The node starts with an empty display id and the descriptor's name. A descriptor still
        /// being created starts in Adding, any other in Saved.
        /// </summary>
        protected SecurityObjectConfigurableObject(T obj, DisplayableObjectType displayableObjectType) :
            base(obj, string.Empty, obj.Name, displayableObjectType, obj.IsCreating ? ConfigurableObjectState.Adding : ConfigurableObjectState.Saved)
        {
            // CreateDescriptor below returns the business object itself, so the descriptor offered
            // for editing is the security object.
            CreateAndSetDescriptor();
            UpdateEditingStatus();
        }

        #endregion

        #region Перекрытые методы BaseConfigurableObject

        public override string DisplayName
        {
            get { return BusinessObject.Name; }
            set { BusinessObject.Name = value; }
        }

        public override string GetUnitUid()
        {
            // The unit uid is the string form of the Sid, not the display name, so renaming does
            // not change it.
            return BusinessObject.Sid.ToString();
        }

        #endregion

        #region Implement BaseConfigurableObject

        public override void Update(T businessObject)
        {
            base.Update(businessObject);

            // Creating takes priority over removing: a descriptor flagged both ways is shown as
            // Adding.
            if (businessObject.IsCreating)
                CurrentState = ConfigurableObjectState.Adding;
            else if (businessObject.IsRemoving)
                CurrentState = ConfigurableObjectState.Removing;
            else
                CurrentState = ConfigurableObjectState.Saved;
        }

        protected override void OnCurrentStateChanged()
        {
            // При помещении объекта в корзину - делается отметка, что он подлежит удалению (что произойдет при подтверждении)
            BusinessObject.IsRemoving = CurrentState == ConfigurableObjectState.Removing;
            // The flag is written before base handling, so anything reacting to the state change
            // already sees IsRemoving updated. Leaving Removing sets it back to false.
            base.OnCurrentStateChanged();
        }

        protected override IBaseObjectDescriptor CreateDescriptor()
        {
            return BusinessObject;
        }

        #endregion
    }
}
