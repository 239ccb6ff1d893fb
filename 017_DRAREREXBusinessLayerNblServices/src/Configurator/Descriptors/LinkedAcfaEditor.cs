/*
 * A property-grid drop-down editor that lets the user pick one linked access point, stored as a
 * string key. When the property carries LinkedAcfaEditorSettingsAttribute, it builds a filtered
 * AcfaDataSource from the attribute and binds it to a lazy-loading list view. Otherwise the list
 * is shown unbound. The drop-down blocks until the view closes, and the new selection is kept only
 * when the view closes with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms.Design;
using ConstraintType = Norvivio.Bl.Config.ReferencePropertyAttribute.Types.Constraints.Types.Type;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.Pickers;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// Editor for linked AcFA access point.
    /// </summary>
    public class LinkedAcfaEditor: UITypeEditor
    {
        /// <summary>
        /// Edits the values.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // With no instance being edited, the value passes through unchanged; GetEditStyle
            // applies the same check, so no drop-down is offered in that case.
            if(context == null || context.Instance == null)
                return value;

            IWindowsFormsEditorService editorService = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (editorService == null)
                return value;

            // Starting from the incoming value means a cancelled drop-down returns the old key.
            object result = value;
            using (var view = ((IWinFormsControlsFactory)ServiceLocator.GetInstance<IUIControlsFactory>()).CreateLazyLoadListView())
            {
                // A non-string value preselects nothing, because the cast yields null.
                view.SelectedValue = value as string;

                IComponentDataSource dataSource = null;
                if(context.PropertyDescriptor?.Attributes.GetAttributeOfType< LinkedAcfaEditorSettingsAttribute >() is { } setting)
                {
                    var bl = ServiceLocator.GetInstance< IBusinessLayerProvider >();
                    // The attribute's criteria list is split by its oneof case: CriteriaType
                    // entries and CriteriaInternalType entries go to separate arrays, and any
                    // other case is dropped.
                    var filterParameters = new AcfaDataSource.FilterParameters
                                           {
                                               CurrentAccessPoint = setting.CurrentObject,
                                               ScopeInternalType = setting.ScopeInternalType,
                                               CriteriaTypes = setting.CriteriaTypes
                                                                      .Where( x => x.CriteriaCase == ConstraintType.CriteriaOneofCase.CriteriaType )
                                                                      .Select( x => x.CriteriaType )
                                                                      .ToArray(),
                                               CriteriaInternalTypes = setting.CriteriaTypes
                                                                              .Where( x => x.CriteriaCase == ConstraintType.CriteriaOneofCase.CriteriaInternalType )
                                                                              .Select( x => x.CriteriaInternalType )
                                                                              .ToArray()
                                           };

                    dataSource = new AcfaDataSource( bl.RootCollection.GetRoot( setting.Domain ), filterParameters, true );

                    // Adds a "not selected" entry so the user can clear the link.
                    view.AddNotSelectedItem = true;

                    view.Bind(dataSource);
                }

                void View_DropDownClosed(object sender, CloseEventArgs e)
                {
                    if (e.DialogResult == global::System.Windows.Forms.DialogResult.OK)
                    {
                        result = view.SelectedValue;
                    }

                    // The drop-down is closed on every result, not only OK, so DropDownControl can
                    // return.
                    editorService.CloseDropDown();
                }

                // DropDownControl blocks until CloseDropDown is called, so the handler must be
                // attached before it and detached after, while the view is still alive.
                view.Closed += View_DropDownClosed;
                editorService.DropDownControl(view.Control);
                view.Closed -= View_DropDownClosed;

                (dataSource as IDisposable)?.Dispose();

                // Returning inside the using block disposes the view after result is read.
                return result;
            }
        }

        /// <summary>
        /// Gets the edit style.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context == null || context.Instance == null)
                return base.GetEditStyle(context);

            return UITypeEditorEditStyle.DropDown;
        }
    }
}
