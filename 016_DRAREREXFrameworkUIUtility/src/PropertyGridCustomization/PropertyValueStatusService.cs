using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Custom disaply error/modified icon in property editor.
    /// </summary>
    public sealed class PropertyValueStatusService : IPropertyValueUIService
    {
        private PropertyValueUIHandler _propertyValueUIHandler;
        /// <summary>
        /// Both icons are converted once for each service. Setting either one to null hides that
        /// status.
        /// </summary>
        private Image _errorIcon = SystemIcons.Error.ToBitmap();
        private Image _modifiedIcon = SystemIcons.Hand.ToBitmap();

        /// <summary>
        /// Default icon for error state.
        /// </summary>
        public Image ErrorIcon
        {
            get => _errorIcon;
            set => _errorIcon = value;
        }

        /// <summary>
        /// Default icon for modified state.
        /// </summary>
        public Image ModifiedIcon
        {
            get => _modifiedIcon;
            set => _modifiedIcon = value;
        }

        /// <summary>
        /// Event raised when UI Item for Property changed.
        /// </summary>
        public event EventHandler PropertyUIValueItemsChanged;

        /// <summary>
        /// Gets property UI value items.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="propDesc"></param>
        /// <returns></returns>
        public PropertyValueUIItem[] GetPropertyUIValueItems(ITypeDescriptorContext context, PropertyDescriptor propDesc)
        {
            var list = new ArrayList();
            // Registered handlers add their items first, so the status icon always comes after
            // theirs.
            _propertyValueUIHandler?.Invoke(context, propDesc, list);

            if (propDesc is PropertyDescriptorWrapper descriptorWrapper)
            {
                // An error hides the modified marker, so at most one status icon is added. The
                // error text becomes the tooltip.
                if (!descriptorWrapper.IsValid())
                {
                    if (_errorIcon != null)
                    {
                        list.Add(new PropertyValueUIItem(_errorIcon, _uiItemNullHandler, descriptorWrapper.ErrorMessage));
                    }
                }
                else if (descriptorWrapper.IsModified())
                {
                    if (_modifiedIcon != null)
                    {
                        list.Add(new PropertyValueUIItem(_modifiedIcon, _uiItemNullHandler, String.Empty));
                    }
                }
            }

            var arrayItems = new PropertyValueUIItem[list.Count];
            list.CopyTo(arrayItems);
            return arrayItems;
        }

        /// <summary>
        /// Clicking a status icon does nothing. One shared instance serves all items.
        /// </summary>
        private static readonly PropertyValueUIItemInvokeHandler _uiItemNullHandler = (_, __, ___) => { };

        void IPropertyValueUIService.NotifyPropertyValueUIItemsChanged()
        {
            // This is implemented explicitly, so callers reach it only through the interface.
            PropertyUIValueItemsChanged.Call(this);
        }

        /// <summary>
        /// Removes custom PropertyValueUIHandler.
        /// </summary>
        /// <param name="newHandler"></param>
        public void RemovePropertyValueUIHandler(PropertyValueUIHandler newHandler)
        {
            _propertyValueUIHandler -= newHandler;
        }

        /// <summary>
        /// Adds new PropertyValueUIHandler to current propetyValueUIhabdler.
        /// </summary>
        /// <param name="newHandler"></param>
        public void AddPropertyValueUIHandler(PropertyValueUIHandler newHandler)
        {            
            _propertyValueUIHandler += newHandler;
        }
    }  
}
