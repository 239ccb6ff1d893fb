/*
 * A modal property-grid editor for choosing a list of linked ACFA component names. EditValue first
 * checks that the edited property is a unit property, possibly behind a wrapper. It then asks
 * GetAcfaLookupValues for candidate name/display pairs and shows them in a list dialog with the
 * current selection marked. On OK it returns a new list of the chosen names. GetAcfaLookupValues
 * reads a LinkedAcfaEditorSettingsAttribute on the property to find the domain and the filters,
 * and it is virtual so a subclass can supply other candidates.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class LinkedAcfaListEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The grid may hand over a wrapper around the unit property, so the wrapped property
            // is tried first and then the descriptor itself. The result is only a gate: if neither
            // is a unit property, editing is skipped.
            var unitProperty = (context?.PropertyDescriptor as IPropertyDescriptorWrapper)?.WrappedProperty as IUnitPropertyDescriptor
                ?? context?.PropertyDescriptor as IUnitPropertyDescriptor;

            if (unitProperty == null)
                return value;

            // A null lookup means the property carries no LinkedAcfaEditorSettingsAttribute, so no
            // dialog is shown.
            var allCriteria = GetAcfaLookupValues(context);
            if (allCriteria == null)
                return value;
            // The 'as' cast yields null when the current value is not a List<string>. The dialog
            // then receives null as the preselection.
            var selectedCriteria = value as List<string>;

            using (var dialog = ServiceLocator.GetInstance<IMainFormController>()
                .ControlsFactory
                .CreateListValueEditorDialog<string>(allCriteria, selectedCriteria))
            {
                // The dialog is titled with the property's display name as shown in the grid.
                dialog.Title = context.PropertyDescriptor?.DisplayName;
                var editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                var dialogResult = editorService.ShowDialog(dialog as global::System.Windows.Forms.Form);

                if (dialogResult == global::System.Windows.Forms.DialogResult.OK)
                {
                    // ToList builds a fresh list, so the grid receives a different reference than
                    // the one it passed in.
                    return dialog.SelectedValues.ToList();
                }

                return value;
            }
        }

        protected virtual List<Pair<string, string>> GetAcfaLookupValues(ITypeDescriptorContext context)
        {
            var linkedAcfaEditorSettings = context.PropertyDescriptor?.Attributes.GetAttributeOfType<LinkedAcfaEditorSettingsAttribute>();
            if (linkedAcfaEditorSettings == null)
                return null;

            var domain = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(linkedAcfaEditorSettings.Domain);
            // The attribute's criteria entries are split by their oneof case. Entries naming an
            // object type go to CriteriaTypes, and entries naming an internal type go to
            // CriteriaInternalTypes. Entries of any other case are dropped.
            var filterParams = new AcfaDataSource.FilterParameters
            {
                CurrentAccessPoint = linkedAcfaEditorSettings.CurrentObject,
                ScopeInternalType = linkedAcfaEditorSettings.ScopeInternalType,
                CriteriaTypes = linkedAcfaEditorSettings.CriteriaTypes
                    .Where(x => x.CriteriaCase == ReferencePropertyAttribute.Types.Constraints.Types.Type.CriteriaOneofCase.CriteriaType)
                    .Select(x => x.CriteriaType)
                    .ToArray(),
                CriteriaInternalTypes = linkedAcfaEditorSettings.CriteriaTypes
                    .Where(x => x.CriteriaCase == ReferencePropertyAttribute.Types.Constraints.Types.Type.CriteriaOneofCase.CriteriaInternalType)
                    .Select(x => x.CriteriaInternalType)
                    .ToArray()
            };

            // Each filter applies only when its setting is non-empty. The component named by
            // CurrentAccessPoint is excluded. Then the object type name and the internal type name
            // must appear in their arrays. For example, empty CriteriaTypes with
            // CriteriaInternalTypes ["X"] keeps every component other than the current one whose
            // internal type is X. Each survivor becomes a pair of its name (the stored value) and
            // its DisplayIdWithName, sorted by that display text.
            var acfaLookup = domain.DomainComponentCollections.AcfaComponents.Items
                .Where(x => filterParams.CurrentAccessPoint.IsNullOrEmpty() || x.Identity.Name != filterParams.CurrentAccessPoint)
                .Where(x => !filterParams.CriteriaTypes.Any() || x.Component.ObjectType.Name.In(filterParams.CriteriaTypes))
                .Where(x => !filterParams.CriteriaInternalTypes.Any() || x.Component.InternalType.Name.In(filterParams.CriteriaInternalTypes))
                .Select(x => new Pair<string, string>(x.Identity.Name, x.Identity.DisplayIdWithName))
                .OrderBy(x => x.Second);

            return acfaLookup.ToList();
        }
    }
}
