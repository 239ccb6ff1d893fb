/*
 * Adds a status icon next to property-grid values whose descriptor carries
 * NeedManualAdjustmentAttribute. The handler has the shape of PropertyValueUIHandler and appends a
 * PropertyValueUIItem whose tooltip is the attribute's Reason.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;

    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

    using BusinessLayer.NGP;

    public class PropertyStatusCustomizer : IPropertyStatusCustomizer
    {
        /// <summary>
        /// A shared handler that does nothing, so clicking the icon performs no action.
        /// </summary>
        private static readonly PropertyValueUIItemInvokeHandler _uiItemNullHandler = delegate { /*do nothing*/ };

        public Bitmap NeedManualAdjustmentStatusIcon { get; set; }

        public void NeedManualAdjustmentStatusHandler(
            ITypeDescriptorContext context,
            PropertyDescriptor propertyDescriptor, 
            ArrayList valueUIItemList)
        {
            var needManualAdjustmentAttribute =
                propertyDescriptor.Attributes.GetAttributeOfType<NeedManualAdjustmentAttribute>();

            // Nothing is added when the attribute is absent or no icon has been assigned.
            if (needManualAdjustmentAttribute != null && NeedManualAdjustmentStatusIcon != null)
            {
                valueUIItemList.Add(
                    new PropertyValueUIItem(
                        NeedManualAdjustmentStatusIcon, 
                        _uiItemNullHandler, 
                        needManualAdjustmentAttribute.Reason));
            }
        }
    }
}
