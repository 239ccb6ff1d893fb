/*
 * Property-grid editor that edits a List<string> property of a UnitTypeDescriptor in a modal list
 * dialog. EditValue finds the unit's property matching the grid row by name and builds value/name
 * choices from its enumeration constraint through GetLookupValues. It then shows a dialog created
 * by the main form's controls factory and returns the selection after TransformToValue. Subclasses
 * override those two hooks to change the choices or the stored form.
 */
namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Drawing.Design;
    using global::System.Linq;
    using global::System.Windows.Forms.Design;
    using DRAREREX.BusinessLayer.Contracts.Configurator;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
    using DRAREREX.System.Video.Contracts.Controllers.Monitor;

    public class StringListValueEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
        {
            // For other instances, or rows without a matching UnitPropertyDescriptor, the value is
            // returned unchanged.
            if ( context.Instance is not UnitTypeDescriptor unitTypeDescriptor )
                return value;

            var property = unitTypeDescriptor.Properties.FirstOrDefault( x => x.Name == context.PropertyDescriptor.Name )?.WrappedProperty as UnitPropertyDescriptor;
            if ( property == null )
                return value;

            // A value of any other type becomes null before it reaches the dialog.
            var valueForSave = value as List<string>;

            var enumerationConstraints = GetLookupValues( property );

            using ( var listEditorDialog = ServiceLocator.GetInstance<IMainFormController>().ControlsFactory.CreateListValueEditorDialog( enumerationConstraints, valueForSave ) )
            {
                listEditorDialog.Title = context.PropertyDescriptor?.DisplayName;

                var editorService = provider.GetService( typeof( IWindowsFormsEditorService ) ) as IWindowsFormsEditorService;
                // Any result other than OK keeps the original value; the using block disposes the
                // dialog either way.
                if ( editorService.ShowDialog( listEditorDialog as global::System.Windows.Forms.Form ) != global::System.Windows.Forms.DialogResult.OK )
                    return value;

                var result = listEditorDialog.SelectedValues.ToList();
                result = TransformToValue( result );
                return result;
            }
        }

        protected virtual List<Pair<string, string>> GetLookupValues( UnitPropertyDescriptor descriptor )
        {
            // Each pair is (stored value, display name); null when there is no constraint or it
            // has no items.
            return descriptor.EnumConstraint?.Items?.Select( x => new Pair<string, string>( x.ValueString, x.Name ) ).ToList();
        }

        protected virtual List<string> TransformToValue( List<string> selectedValues )
        {
            // By default the selected values are stored as they are.
            return selectedValues;
        }
    }
}
