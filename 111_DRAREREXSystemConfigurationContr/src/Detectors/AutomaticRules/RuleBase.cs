/*
 * Models an abstract automatic rule that owns a list of property views and builds its rule view
 * lazily from them. The first read of RuleView creates the view, shows the required properties
 * plus the optional ones that are available and not at their default value, and subscribes to view
 * and property events. Add and remove requests from the view switch a property's IsUsed flag, then
 * refresh the header text, the add-new button state and the rule's editing status. The editing
 * status is combined from the properties and forwarded through EditingStatusChanged. Rule changes
 * go to the restriction controller unless IsReinitializing is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.Views;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules
{
  public abstract class RuleBase : IRule
  {
    #region Private members
    private IRuleView _ruleView;
    /// <summary>
    /// Holding the status in a ValueContainer lets every assignment through EditingStatus raise
    /// ValueChanged, which the constructor forwards as EditingStatusChanged.
    /// </summary>
    private readonly ValueContainer<EditingStatus> _editingStatus;
    protected readonly IRulesRestrictionController RestrictionController;
    #endregion

    public event EventHandler RemoveRuleRequested;

    public abstract RuleType Type { get; }

    public string Name { get; protected set; }


    #region IRule Members

    public EditingStatus EditingStatus
    {
      get { return _editingStatus.Value; }
      set { _editingStatus.Value = value; }
    }

    public event EventHandler EditingStatusChanged;

    public string Description
    {
      get
      {
        // Only non-null, used properties count. For text values "A", "B" and "C" the result is "A
        // | B | C". With none it is the empty string, because Aggregate without a seed cannot run
        // on an empty sequence.
        var allProps = Properties.Where(prop => prop != null && prop.IsUsed).Select(component => component.TextValue);
        return allProps.Any() ? allProps.Aggregate((desc1, desc2) => string.Format("{0} | {1}", desc1, desc2)) : string.Empty;
      }
    }

    protected List<IRulePropertyView> Properties { get; private set; }
    
    public bool IsDeleted { get; set; }

    #endregion

    // Will be initialized by concrete rules - see DefaultAutomaticRules, for example.
    protected bool IsFullyCreated = false;

    // Is "true" if current rule is reinitializing
    protected bool IsReinitializing = false;
    
    #region Constructor/Destructor
    protected RuleBase(IRulesRestrictionController restrictionController)
    {
      // The locator's result is stored as is; subclasses check IsNamingServiceAvailable before
      // using it.
      NamingService = ServiceLocator.GetInstance<IObjectNamingService>();

      Properties = new List<IRulePropertyView>();
      // The controller is kept for the rule's lifetime and receives this rule on every
      // ProcessRuleChanged call.
      RestrictionController = Guard.ArgumentNotNull(restrictionController, "restrictionController");
      _editingStatus = new ValueContainer<EditingStatus>(EditingStatus.Unchanged);
      // Subscribed once here, so each status change raises EditingStatusChanged at most once.
      _editingStatus.ValueChanged += onEditingStatusChanged;
    }

    public virtual void Dispose()
    {
      unsubscribeFromView();
      // Handlers are removed from every property, used or not; removing a handler that was never
      // attached has no effect on a .NET event.
      foreach (var property in Properties.CreateBufferedIterator())
      {
        unsubscribeFromPropertyView(property);
      }
    }
    #endregion

    #region IRuleToRulesRestrictionControllerInterface

    public void ProcessRuleAdded()
    {
      ProcessRuleChanged();
    }

    public void ProcessRuleRemoved()
    {
      ProcessRuleChanged();
    }
    #endregion

    #region IBusinessRule methods

    public void ApplyRule(IAutomaticRulesCollector collector)
    {
      // Rules that fail IsValid or are marked deleted add nothing to the collector.
      if (this.IsValid() == false || IsDeleted) return;
      ApplyCurrentValuesToRule(collector);
    }
    #endregion

    protected abstract void RefillBusinessObjects();
    protected abstract void ApplyCurrentValuesToRule(IAutomaticRulesCollector collector);

    protected IObjectNamingService NamingService { get; private set; }
    protected bool IsNamingServiceAvailable { get { return NamingService != null; } }

    #region IRuleView realization
    protected void ProcessRuleChanged()
    {
      // Subclasses set IsReinitializing around a refill so that intermediate states are not
      // reported to the restriction controller.
      if (IsReinitializing)    // while reinitializing we dont want to update restrictions.
        return;
      RestrictionController.ProcessRuleChanged(this);
    }

    public IRuleView RuleView
    {
      get
      {
        // _ruleView is assigned before initRuleView runs, so the RuleView reads inside
        // initRuleView return this same view and do not recurse.
        if (_ruleView == null)
        {
          _ruleView = AutomaticRulesControlsFactory.CreateRuleView();
          initRuleView();
        }
        return _ruleView;
      }
    }

    public virtual void Reinitialize()
    {
      RefillBusinessObjects();
    }

    public void UpdateEditingStatus(bool isChanged, bool resetChildren = false)
    {
      // The rule's own status comes from its current value and the isChanged flag; properties are
      // merged in only when something changed.
      var editingStatus = EditingStatus.GetModifiedStatus(isChanged);

      if (isChanged)
      {
        // Statuses are OR-ed across all properties, used or not, and an invalid property
        // contributes Invalid instead of its own status.
        Properties.ForEach(property => editingStatus |= (property.IsValid ? property.EditingStatus : EditingStatus.Invalid));
      }
      else if (resetChildren)
      {
        // When nothing changed, resetChildren clears each property's status too; with isChanged
        // true this branch never runs.
        Properties.ForEach(property => property.UpdateEditingStatus(false));
      }

      EditingStatus = editingStatus;
    }

    protected virtual void UpdateHeader()
    {
      // Reading RuleView here creates the view if it does not exist yet.
      if (RuleView == null)
        return;
      RuleView.Description = Description;
      RuleView.RuleName = Name;
    }

    protected void AddAndSubscribeProperty(IRulePropertyView propView)
    {
      // Duplicates are ignored; event subscription happens later, when the property is shown in
      // the view.
      if (Properties.Contains(propView))
      {
        // Already exists
        return;
      }
      Properties.Add(propView);
    }

    protected void UpdateAddNewPropertyAvailability()
    {
      // The add button is enabled only while at least one optional, available, unused property
      // remains.
      RuleView.AddNewRequestEnabled(!IsAvailableOptionalNotUsedListEmpty);
    }

    protected string GetDefaultMessageText(RulesContainerOwner ownerObject)
    {
      // The default text combines the container's display name with the owner's name through the
      // localized format.
      string prefix = ownerObject.RulesContainer.GetDisplayName();
      string ownerName = ownerObject.GetOwnerName();
      return StringResources.AutomaticRule_DefaultMessageTextFormat(prefix, ownerName);
    }
    #endregion

    #region Private methods for IRuleView realization

    /// <summary>
    ///   Creates and initializes view.
    /// </summary>
    private void initRuleView()
    {
      // Initialize view's properties
      var viewsList = Properties.Where(prop => (prop.IsOptional == false || (prop.IsOptional && prop.IsAvailable && prop.IsDefaultValue == false)));    // Only the right (see filter abowe) rules properties are added.
      // Each shown property is marked used, which keeps it out of the add-new list.
      foreach (var property in viewsList)
      {
        property.IsUsed = true;
        RuleView.AddProperty(property);
        // Subscribes on 'remove rule property begins' event
        subscribeOnPropertyView(property);
      }

      // Properties are added first so that the add-button state and the header reflect them.
      UpdateAddNewPropertyAvailability();
      subscribeToView();
      UpdateHeader();
    }

    private void subscribeToView()
    {
      if (RuleView == null)
        return;
      RuleView.RemoveRequested += ruleView_RemoveRequested;
      RuleView.AddRulePropertyRequested += ruleView_OnAddRulePropertyRequested;
      RuleView.BuildAndShowListRequested += ruleView_OnBuildAndShowListRequested;
    }

    private void ruleView_RemoveRequested(object sender, EventArgs e)
    {
      onRemoveRuleRequested();
    }

    private void ruleView_OnBuildAndShowListRequested(object sender, EventArgs eventArgs)
    {
      var propertiesDict = new Dictionary<IRulePropertyView, string>();
      // Each candidate maps to its title; the view shows the list and later raises
      // AddRulePropertyRequested with the chosen key.
      getAvailableOptionalNotUsedList().ToList().ForEach(prop => propertiesDict.Add(prop, prop.Title));
      RuleView.ShowPropertiesList(propertiesDict);
    }

    private void ruleView_OnAddRulePropertyRequested(object sender, DataEventArgs<IRulePropertyView> dataEventArgs)
    {
      IRulePropertyView property = dataEventArgs.Data;
      if (property != null)
      {
        // The property is marked used before UpdateHeader so that the description includes its
        // text, and before the button update so that it leaves the candidate list.
        RuleView.AddProperty(property);
        property.IsUsed = true;
        UpdateHeader();
        // Subscribes on 'remove rule property' event
        subscribeOnPropertyView(property);
        UpdateAddNewPropertyAvailability();
        // Adding a property always marks the rule as changed.
        UpdateEditingStatus(true);
      }
    }

    protected bool IsAvailableOptionalNotUsedListEmpty => !getAvailableOptionalNotUsedList().Any();

    private IEnumerable<IRulePropertyView> getAvailableOptionalNotUsedList()
    {
      // Candidates are optional properties that are available and not already shown.
      return Properties.Where(prop => prop.IsUsed == false && prop.IsOptional && prop.IsAvailable);
    }

    private void propertyView_OnRemovePropertyRequested(object sender, DataEventArgs<IRulePropertyView> dataEventArgs)
    {
      IRulePropertyView property = dataEventArgs.Data;
      if (property != null)
      {
        RuleView.RemoveProperty(property);
        // This mirrors the add path: handlers come off before IsUsed is cleared, and the property
        // returns to the candidate list.
        unsubscribeFromPropertyView(property);
        property.IsUsed = false;
        UpdateHeader();
        UpdateAddNewPropertyAvailability();
        UpdateEditingStatus(true);
      }
    }

    private void unsubscribeFromView()
    {
      if (RuleView == null)
        return;
      RuleView.RemoveRequested -= ruleView_RemoveRequested;
      RuleView.AddRulePropertyRequested -= ruleView_OnAddRulePropertyRequested;
      RuleView.BuildAndShowListRequested -= ruleView_OnBuildAndShowListRequested;
      // Only used properties are unsubscribed here, since only shown properties were subscribed.
      Properties.Where(prop => prop.IsUsed).ToList().ForEach(unsubscribeFromPropertyView);
    }

    private void subscribeOnPropertyView(IRulePropertyView property)
    {
      property.RemovePropertyRequested += propertyView_OnRemovePropertyRequested;
      property.PropertyValueChanged += property_PropertyValueChanged;
      property.EditingStatusChanged += property_EditingStatusChanged;
    }

    private void unsubscribeFromPropertyView(IRulePropertyView property)
    {
      property.RemovePropertyRequested -= propertyView_OnRemovePropertyRequested;
      property.PropertyValueChanged -= property_PropertyValueChanged;
      property.EditingStatusChanged -= property_EditingStatusChanged;
    }

    private void property_EditingStatusChanged(object sender, EventArgs e)
    {
      // Status changes from properties are ignored until the concrete rule sets IsFullyCreated, so
      // initial setup does not mark the rule as modified.
      if (IsFullyCreated == false)
        return;
      UpdateEditingStatus(true);
    }

    private void property_PropertyValueChanged(object sender, EventArgs e)
    {
      // A value change affects only the header text; status changes arrive through the separate
      // EditingStatusChanged handler.
      UpdateHeader();
    }

    private void onEditingStatusChanged(object sender, EventArgs e)
    {
      // The rule itself becomes the sender, and the container's event arguments pass through
      // unchanged.
      if (EditingStatusChanged != null)
        EditingStatusChanged(this, e);
    }

    #region Event handling
    private void onRemoveRuleRequested()
    {
      // No subscriber means the request is silently dropped.
      if (RemoveRuleRequested != null)
        RemoveRuleRequested(this, EventArgs.Empty);
    }
    #endregion

    #endregion
  }

}
