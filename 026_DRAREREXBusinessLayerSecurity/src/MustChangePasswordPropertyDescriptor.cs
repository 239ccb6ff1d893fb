using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Security
{
    #region MustChangePasswordPropertyDescriptor

    /// <summary>
    /// Value descriptor for a User component. It starts read-only and can only be made editable
    /// through SetReadOnly; reset and serialization are turned off.
    /// </summary>
    public class MustChangePasswordPropertyDescriptor : ValuePropertyDescriptor
    {
        private bool _isReadOnly;

        public MustChangePasswordPropertyDescriptor(PropertyDescriptor property, bool mustChangePassword)
            : base(property, mustChangePassword, true)
        {
            _isReadOnly = true;
        }

        public override void ResetValue(object component)
        { }

        public override bool IsReadOnly
        {
            get { return _isReadOnly; }
        }

        public void SetReadOnly(bool isReadOnly)
        {
            _isReadOnly = isReadOnly;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return typeof(User); }
        }
    }

    #endregion
}
