/*
 * Offers the panomorph camera position as a drop-down list in a property editor and shows its
 * values as localized text. The editor fills the list with Wall, Ceiling and Ground, but leaves
 * out Wall when the edited object is a HostableTypeDescriptor whose lens is the fish-eye type. The
 * converter maps the same three values to the same resource strings, so the list entries and the
 * displayed value read alike.
 */
namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors.Panomorph
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.ComponentModel.Design;
    using global::System.Drawing.Design;
    using global::System.Globalization;
    using BusinessLayer.Contracts.Configuration.Panomorph;
    using Devices.Descriptors;
    using Framework.UI.LocalizableResources;

    public class ImmervisionCameraPositionSelectorEditor : ObjectSelectorEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        protected override void FillTreeWithData(Selector selector, ITypeDescriptorContext context, IServiceProvider provider)
        {
            // Clearing first means the drop-down shows only the nodes added below.
            selector.Clear();

            // When the edited instance is not a HostableTypeDescriptor, the else branch offers
            // Wall with no lens check.
            var descriptor = context.Instance as HostableTypeDescriptor;
            if (descriptor != null)
            {
                // A lens whose RPL name is exactly "FISH_EYE_LENS" is not offered the wall
                // position; the match is case-sensitive.
                if (descriptor.PanomorphProperties.PanomorphLensType.RPLName != "FISH_EYE_LENS")
                {
                    selector.AddNode(StringResources.Panomorph_CameraPosition_Wall, PanomorphCameraPosition.Wall,
                                     null);
                }
            }
            else
            {
                selector.AddNode(StringResources.Panomorph_CameraPosition_Wall, PanomorphCameraPosition.Wall, null);
            }
            // Ceiling and Ground are added in every case, so the list order is Wall (when
            // offered), Ceiling, Ground.
            selector.AddNode(StringResources.Panomorph_CameraPosition_Ceiling, PanomorphCameraPosition.Ceiling, null);
            selector.AddNode(StringResources.Panomorph_CameraPosition_Ground, PanomorphCameraPosition.Ground, null);
        }
    }

    public class ImmervisionCameraPositionConvertor : TypeConverter
    {
        /// <summary>
        /// Returning true tells the property grid to allow only the standard values, not free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only a PanomorphCameraPosition converted to string is mapped; other targets, and
            // values outside the three cases, go to the base converter.
            if ((destinationType == typeof (string)) && (value is PanomorphCameraPosition))
            {
                switch ((PanomorphCameraPosition) value)
                {
                    case PanomorphCameraPosition.Wall:
                        return StringResources.Panomorph_CameraPosition_Wall;
                    case PanomorphCameraPosition.Ceiling:
                        return StringResources.Panomorph_CameraPosition_Ceiling;
                    case PanomorphCameraPosition.Ground:
                        return StringResources.Panomorph_CameraPosition_Ground;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
