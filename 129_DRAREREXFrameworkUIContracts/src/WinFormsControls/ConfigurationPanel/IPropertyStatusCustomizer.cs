namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System.Collections;
    using System.ComponentModel;

    /// <summary>
    /// allows to collect needed properties' statuses
    /// </summary>
    public interface IPropertyStatusCustomizer
    {
        /// <summary>
        /// Adds status icons for the property to valueUIItemList, so the grid can flag values that
        /// need manual adjustment.
        /// </summary>
        void NeedManualAdjustmentStatusHandler(ITypeDescriptorContext context, PropertyDescriptor propertyDescriptor, ArrayList valueUIItemList);
    }
}
