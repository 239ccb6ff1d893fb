/*
 * A property-grid editor that lets the user pick maps for a global tracker unit from a modal list
 * dialog, with the choice stored as one semicolon-separated string of GUIDs. EditValue turns the
 * descriptor's available maps into id/name pairs and parses its current MapsIds text into GUIDs to
 * preselect them. It shows the dialog through the grid's editor service. On OK it writes the
 * joined ids back to the descriptor, refreshes it and returns the new text. GetEditStyle offers
 * the modal button only when the grid's instance is such a descriptor.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Protocols;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms.Design;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class GlobalTrackerMapsEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without an edited instance or a service provider there is nothing to open, so the
            // value comes back unchanged.
            if (context == null || context.Instance == null || provider == null)
                return value;

            var editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (editorService == null)
                return value;

            var globalTrackerDescriptor = context.Instance as IGlobalTrackerUnitTypeDescriptor;
            var mapsInfo = globalTrackerDescriptor.AvailableMaps
                .Select(role => new Pair<Guid, string>(role.Key, role.Value))
                .ToList();
                
            // The stored text is split on ';' and each part is parsed as a Guid. For example, two
            // ids joined by ';' give a two-item preselection list. A part that is not a valid GUID
            // makes Guid.Parse throw.
            var selectedMapsIds = globalTrackerDescriptor.MapsIds
                .SplitBySeparator(";")
                .Select(Guid.Parse)
                .ToList();

            using (var dialog = ServiceLocator.GetInstance<IUIControlsFactory>()
                .CreateListValueEditorDialog(mapsInfo, selectedMapsIds))
            {
                dialog.Title = StringResources.ListValueEditorTitle_SelectingMaps;

                // The factory returns a wrapper, so its Control is cast to a Form before the
                // editor service can show it modally.
                if (editorService.ShowDialog(dialog.Control as global::System.Windows.Forms.Form) == global::System.Windows.Forms.DialogResult.OK)
                {
                    // The selected GUIDs are joined with ';' in the same format parsed above, so
                    // the value read back on the next edit parses the same way.
                    globalTrackerDescriptor.MapsIds = dialog.SelectedValues
                        .Select(id => id.ToString())
                        .JoinToString(";");

                    // Refreshing tells the property grid that the descriptor changed, so it
                    // re-reads the descriptor's properties.
                    TypeDescriptor.Refresh(globalTrackerDescriptor);

                    return globalTrackerDescriptor.MapsIds;
                }

                // Any result other than OK leaves the original value in place.
                return value;
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context?.Instance is IGlobalTrackerUnitTypeDescriptor)
                return UITypeEditorEditStyle.Modal;
            
            // For any other instance the base UITypeEditor style applies, which shows no edit
            // button.
            return base.GetEditStyle(context);
        }
    }
}
