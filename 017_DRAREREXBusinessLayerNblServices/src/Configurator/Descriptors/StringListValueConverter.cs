/*
 * Renders a list-of-strings property as display text in a property grid. With an enumeration
 * constraint, each stored value is replaced by its constraint item's name and the names are
 * comma-joined. When the property's value is a group, the group's Schema entry is shown. Otherwise
 * the value's own converter formats it, and any exception is logged and falls back to the base
 * conversion.
 */
namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Globalization;
    using global::System.Linq;
    using Norvivio.Bl.Config;
    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
    using DRAREREX.Framework.Utility;

    public class StringListValueConverter : TypeConverter
    {
        public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
        {
            if ( destinationType == typeof( string ) )
                return true;
            return base.CanConvertTo( context, destinationType );
        }

        public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
        {
            // Without a value or context there is no descriptor to consult, so the base
            // TypeConverter handles it.
            if ( value == null || context == null )
                return base.ConvertTo( context, culture, value, destinationType );

            try
            {
                if ( destinationType == typeof( string ) )
                {
                    var propertyDescriptor = context.PropertyDescriptor as IUnitPropertyDescriptor;
                    if ( propertyDescriptor != null )
                    {
                        if ( propertyDescriptor.EnumConstraint != null )
                        {
                            // A constrained value that is not a List<string> is shown as empty
                            // text.
                            var list = value as List<string>;
                            if ( list == null )
                                return string.Empty;

                            var resultConstraintString = new List<string>();
                            foreach ( var item in list )
                            {
                                // Values with no matching constraint item, or whose item has an
                                // empty name, are left out. Example: ["1","3"] with items 1→"Red",
                                // 2→"Green" shows "Red".
                                var constraintItem = propertyDescriptor.EnumConstraint.Items.FirstOrDefault( x => item.Equals( x.Value ) );
                                if ( constraintItem?.Name.IsNullOrEmpty() == false )
                                {
                                    resultConstraintString.Add( constraintItem.Name );
                                }
                            }

                            return resultConstraintString.JoinToString( ", ", false );
                        }

                        if ( propertyDescriptor.Value is PropertyDescriptorGroup group )
                        {
                            // Shows the ValueString of the group's Schema entry, or null when the
                            // group has none.
                            return group.Properties.FirstOrDefault( p => ( PropertyName )p.Id == PropertyName.Schema )?.ValueString;
                        }
                    }

                    return TypeDescriptor.GetConverter( value ).ConvertToString( value );
                }
            }
            catch ( Exception ex )
            {
                // Logged with an empty message; execution then continues to the base conversion
                // below.
                Log.Error( ex, string.Empty );
            }

            return base.ConvertTo( context, culture, value, destinationType );
        }
    }
}
