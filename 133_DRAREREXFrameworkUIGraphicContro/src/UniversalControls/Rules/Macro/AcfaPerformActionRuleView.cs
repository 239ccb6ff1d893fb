/*
 * A rule editor for GuiAcfaPerformActionRule, made from a component picker and an AcfaActionView.
 * On creation it copies the rule's component into the picker and loads that component's
 * operations. On each modification it writes the picked component and the action view's Request
 * back to the rule. It reloads the operations when the component or the chosen operation changes.
 * updateOperationsAsync fetches the component's device operations, fills the action view, restores
 * the stored request into it, and then stores the regenerated request.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Data;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.PropertyDescriptors;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Args;
using DRAREREX.Framework.UI.Contracts.AutomaticPropertyView;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Controls;
using DRAREREX.Framework.UI.Contracts.Robots;
using DRAREREX.Framework.UI.GraphicControls.Controls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.AutomaticPropertyView;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.IpLabels;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.LogicalViews;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility.DeviceEditors;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model;
using DRAREREX.System.MomentQuest.Native;
using garvito.ngp.mmss.MonitorContainer;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro
{
    [Caption("MacroRulesView_AcfaRuleView")]
    internal class AcfaPerformActionRuleView : MacroObjectRuleView<GuiAcfaPerformActionRule>
    {
        protected override void FillProperties()
        {
            base.FillProperties();

            // The component picker is added before the action view, and every
            // PropertyControls<...>().First() lookup below relies on both being present.
            AddProperty<AcfaComponentView>(1, 1, false);
            AddProperty<AcfaActionView>(1, 1, false);
        }

        /// <summary>
        /// Runs as async void, so the operations load after this method returns to its caller.
        /// </summary>
        protected override async void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();
            if (Source != null)
            {
                var acfaComponentView = PropertyControls<AcfaComponentView>().First();
                if (!Rule.Component.IsNullOrEmpty())
                {
                    acfaComponentView.Value = Rule.Component;
                }
                await updateOperationsAsync();
            }
        }

        public override string GetStatus() => PropertyControls<AcfaComponentView>().First().GetStatus();

        /// <summary>
        /// The component picker draws from the provider folder whose Domain equals the root's
        /// DomainName. Every other child view uses the base data source.
        /// </summary>
        protected override object GetChildDataSource(ViewWithProperties view)
        {
            if (Source != null && view is AcfaComponentView)
            {
                return new GroupComponentPropertyView.ComponentDataSource(
                    new GroupComponentDataSource(Source.Provider.Folders.Items.FirstOrDefault(f => f.Domain == Source.Root.DomainName), Source.Root), false, false, false, null, false, true, false);
            }
            return base.GetChildDataSource(view);
        }

        /// <summary>
        /// Compares the state before and after writing back the controls. For example, picking a
        /// different component makes node differ from Rule.Component and triggers a reload.
        /// Selecting another action makes the two operations differ, which also reloads and
        /// reapplies the stored request.
        /// </summary>
        protected override async Task OnModifiedChanged()
        {
            var node = Rule.Component;
            Rule.Component = PropertyControls<AcfaComponentView>().First().Value;

            var actionComponent = PropertyControls<AcfaActionView>().First();
            // Both lookups search the same loaded combo items, so the operations compare by
            // reference.
            var operation = actionComponent.GetOperation(Rule.Request, out var _);
            Rule.Request = actionComponent.Request;
            var _operation = actionComponent.GetOperation(Rule.Request, out var _);

            if (node != Rule.Component || operation != _operation)
            {
                await updateOperationsAsync();
            }
        }

        private async Task updateOperationsAsync()
        {
            // Nothing can be loaded without a data source and a rule.
            if (DataSourceObject == null || Rule == null)
            {
                return;
            }

            // Stays empty when no component is set or the component is not found, and
            // FillOperations then clears the action view.
            var actionOperations = new List<IDeviceOperation>();
            var actionProperties = PropertyControls<AcfaActionView>().First();

            if (!Rule.Component.IsNullOrEmpty())
            {
                var acfaAdapter = await Source.Root.DomainComponentCollections.GetAcfaComponentAsync(Rule.Component, true);
                if (acfaAdapter != null)
                {
                    actionOperations = (await acfaAdapter.Device.GetOperationsAsync()).ToList();
                    // The device identity name becomes the UID inside every request the action
                    // view builds.
                    actionProperties.SetNodeUid(acfaAdapter.Device.Identity.Name);
                }
            }

            actionProperties.FillOperations(actionOperations);
            // Restores the stored request and then stores it back in regenerated form. If its
            // operation is not among those loaded, Rule.Request becomes an empty string.
            actionProperties.ParseRequest(Rule.Request);
            Rule.Request = actionProperties.Request;
        }
    }
}
