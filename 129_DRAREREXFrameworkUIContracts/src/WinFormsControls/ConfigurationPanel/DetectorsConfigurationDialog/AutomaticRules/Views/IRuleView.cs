/*
 * Contract for the WinForms view of one rule: it shows the rule name and description, hosts
 * property views, and raises events for removal, adding a property and listing properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.Views
{
    public interface IRuleView : IThemeable
    {
        event EventHandler RemoveRequested;
        event DataEventHandler<IRulePropertyView> AddRulePropertyRequested;
        event EventHandler BuildAndShowListRequested;

        Control Control{ get; }

        string RuleName { get; set; }
        
        string Description { set; get; }

        /// <summary>
        /// Turns the add-property request on or off.
        /// </summary>
        void AddNewRequestEnabled(bool enabled);
        void AddProperty(IRulePropertyView property);
        /// <summary>
        /// Each property view in the dictionary is mapped to a string.
        /// </summary>
        void ShowPropertiesList(Dictionary<IRulePropertyView, string> propertiesList);
        void RemoveProperty(IRulePropertyView propertyView);
    }
}
