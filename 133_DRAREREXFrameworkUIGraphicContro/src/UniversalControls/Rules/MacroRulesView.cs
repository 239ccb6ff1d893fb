/*
 * Edits the ordered rule list of a macro held by a MacroDataSource, with one rule view per entry
 * of Source.Macro.EventRules. When the macro is of type MACRO, a start-condition view precedes the
 * rules, so StartIndex is 1 instead of 0. View positions are then one greater than rule-list
 * indices, and OnAddParameter, drag-and-drop Receive and the destination insert all subtract
 * StartIndex to keep the model list and the views aligned. New rules come from a categorized popup
 * tree whose leaf items carry a rule view type, which CreateRuleObject turns into a rule instance.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using System.Collections.Generic;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{

  public class MacroRulesView : RulesView, IMacroRules, IDragReceiver
  {
    protected override void FillProperties ()
    {
      base.FillProperties ();

      // Only MACRO-type macros get the start-condition view; StartIndex uses the same test, so the
      // two must change together.
      if (showConditions)
      {
        AddProperty<StartConditionRuleView> (1, 1);
      }

      // Registers the action view types here, while CreateActionsItems builds the menu from its
      // own separate list, so a new action type has to be added in both places.
      AddActionsProperties (this);
    }

    protected override Button CreateFloatingAddButton ()
    {
      FloatingAddButton = new Button ("Rules.AddItemMidi") {Margin = new Padding (0, 0, 2, 0)};
      return FloatingAddButton;
    }

    #region IMacroRules

    /// <summary>
    /// This is the macro's live list: inserts made through it change the macro itself. Reading it
    /// with no MacroDataSource attached throws, because Source is then null.
    /// </summary>
    public List<GuiMacroRule> Rules => Source.Macro.EventRules;

    /// <summary>
    /// Offset between a view's position and its rule's index. For example, with conditions shown,
    /// the view at position 3 edits Rules[2].
    /// </summary>
    public int StartIndex => showConditions ? 1 : 0;

    #endregion

    #region Virtuals

    protected override void Create ()
    {
      base.Create ();
      Padding = new Padding (0, 0, 16, 0);
    }

    protected MacroDataSource Source => DataSourceObject as MacroDataSource;

    private bool showConditions
    {
      get
      {
        // Null-safe: with no MacroDataSource attached this is false, and StartIndex falls back to
        // 0.
        MacroDataSource m = DataSource as MacroDataSource;
        return m != null && m.Macro.Type == GuiMacro.MacroType.MACRO;
      }
    }

    protected override void CreateRequiredParameters ()
    {
      base.CreateRequiredParameters ();

      // Creates one view per existing rule, in list order, from each rule's runtime type. It is
      // skipped when no macro is attached, because Rules would dereference a null Source.
      if (Source != null)
        CreateGenericProperties (Rules.Select (r => r.GetType ()));
    }

    protected override void OnAddParameter (object sender, EventArgs e)
    {
      // The rule is inserted into the macro before the base handling runs, at the chosen view
      // position minus StartIndex. The menu item's Data is the rule view Type set by
      // CreateLeafItem. For example, with conditions shown and AddIndex 1, the new rule goes to
      // Rules[0].
      Rules.Insert (AddIndex - StartIndex, CreateRuleObject (propertyType: (sender as IItem).Data as Type));
      base.OnAddParameter (sender, e);
    }

    #endregion

    #region IDragReceiver

    public ReceiveOptions GetReceiveOptions (Point position)
    {
      // The marker goes at the top edge of the control that would follow the dropped rule, or at
      // the add button when dropping after the last view. It sits 6 pixels above that edge, is 16
      // pixels tall and 32 pixels narrower than the view, and is mapped to root coordinates; every
      // position is accepted.
      int insertPosition = GetInsertPosition (position);
      ViewWithProperties[] controls = PropertyControls ().ToArray ();
      int top = insertPosition < controls.Length ? controls [insertPosition].Bounds.Top : AddPropertyButton.Bounds.Top;
      return new ReceiveOptions ()
             {
               CanReceive = true,
               ReceiveMarkerBounds =
                 new Rectangle (location: this.ClientPointToRoot (new Point (x: 2, y: top - 6)),
                                size: new Size (Width - 32, 16))
             };
    }

    public void Receive (Point position, GraphicControl source)
      => Receive (dstView: this, position, source);

    /// <summary>
    /// Moves a dragged rule, both in the model lists and in the views, possibly between two
    /// IMacroRules views. The source control's parent must be a RuleView whose ParentView
    /// implements IMacroRules, and dstView must implement IMacroRules; otherwise a null dereference
    /// follows.
    /// </summary>
    public static void Receive (ViewWithProperties dstView, Point position, GraphicControl source)
    {
      int startIndex = (dstView as IMacroRules).StartIndex;
      int dstIndex = dstView.GetInsertPosition (position) - startIndex;
      RuleView srcView = source.Parent as RuleView;
      IMacroRules srcIMacroRules = srcView.ParentView as IMacroRules;
      int srcIndex = srcView.Index - srcIMacroRules.StartIndex;
      // Within one list, later positions shift down once the source is removed, so the target is
      // decremented. Example with StartIndex 1: the view at position 2 is Rules[1], and dropping
      // at insert position 4 gives dstIndex 3, adjusted to 2. Dropping at position 2 or 3 yields
      // dstIndex 1 after adjustment, equal to srcIndex, so nothing moves.
      if (srcIMacroRules == dstView)
      {
        if (srcIndex < dstIndex)
          --dstIndex;
        if (srcIndex == dstIndex)
          return;
      }

      // The rule object is fetched before RemoveParameter runs and is then inserted into the
      // destination list at dstIndex. A view of the same type is created at dstIndex plus the
      // destination's StartIndex and takes over the old view's expanded state.
      var rule = srcIMacroRules.Rules[srcIndex];
      srcView.ParentView.RemoveParameter (srcView, false);
      (dstView as IMacroRules).Rules.Insert (dstIndex, rule);
      (dstView.AddPropertyView (srcView.GetType (), true, dstIndex + startIndex) as RuleView).Expanded = srcView.Expanded;

      dstView.IsModified = true;
    }

    #endregion

    public GuiMacroRule CreateRuleObject (Type propertyType)
    {
      // The rule type comes from GetGenericArgument applied to the rule view type and is built
      // with its parameterless constructor. If the instance is not a GuiMacroRule, the result is
      // null and no condition is added.
      GuiMacroRule item = Activator.CreateInstance (GetGenericArgument (propertyType)) as GuiMacroRule;

      // Requires an attached MacroDataSource. A cancellable rule in a macro triggered by exactly
      // one detector condition with a defined alert state gets a mirrored condition with the same
      // event type and source access point but the opposite state: On becomes Ended, and any other
      // state becomes On. Example: a macro started by a detector going On yields a new rule
      // conditioned on that detector's Ended state.
      if (item is ICancellableRule cr && Source.Macro.ConditionSet.Count == 1 &&
          Source.Macro.ConditionSet [0].ConditionCase == Norvivio.Bl.Logic.MacroCondition.ConditionOneofCase.Detector &&
          Source.Macro.ConditionSet [0].Detector.State != Norvivio.Bl.Events.DetectorEvent.Types.AlertState.Undefined)
      {
        var condition = Source.Macro.ConditionSet [0].Detector;
        cr.Conditions.Add (new Norvivio.Bl.Logic.MacroCondition
        {
          Detector = new Norvivio.Bl.Logic.DetectorMacroCondition
          {
            EventType = condition.EventType,
            SourceAp = condition.SourceAp,
            State = Source.Macro.ConditionSet [0].Detector.State == Norvivio.Bl.Events.DetectorEvent.Types.AlertState.On
                      ? Norvivio.Bl.Events.DetectorEvent.Types.AlertState.Ended
                      : Norvivio.Bl.Events.DetectorEvent.Types.AlertState.On
          }
        });
      }

      return item;
    }

    /// <summary>
    /// Being static and taking the view as a parameter, this can register the action view types on
    /// views other than a MacroRulesView.
    /// </summary>
    public static void AddActionsProperties (ViewWithProperties view)
    {
      view.AddProperty<WaitAfterPreviousRuleView> ();
      view.AddProperty<WaitTimeoutRuleView> ();
      view.AddProperty<WaitRuleView> ();
      view.AddProperty<BreakExecutionRuleView> ();
      view.AddProperty<CheckRecordInArchiveRuleView> ();
      view.AddProperty<CheckProtectedRecordInArchiveRuleView> ();
      view.AddProperty<CheckCameraArmStateRuleView> ();
      view.AddProperty<RecordRuleView> ();
      view.AddProperty<AlertRuleView> ();
      view.AddProperty<CancelAlertRuleView> ();
      view.AddProperty<SearchArchiveRuleView> ();
      view.AddProperty<OpenCameraRuleView> ();
      view.AddProperty<ShowMapRuleView> ();
      view.AddProperty<RelayRuleView> ();
      view.AddProperty<PresetRuleView> ();
      view.AddProperty<TourRuleView> ();
      view.AddProperty<ExportRuleView> ();
      view.AddProperty<ReplicationRuleView> ();
      view.AddProperty<ArmRuleView> ();
      view.AddProperty<DisarmRuleView> ();
      view.AddProperty<ChangeDetectorStateRuleView> ();
      view.AddProperty<RunMacroRuleView> ();
      view.AddProperty<WebActionRuleView> ();
      view.AddProperty<ProgramRuleView> ();
      view.AddProperty<ProgramServerRuleView> ();
      view.AddProperty<OpenLayoutRuleView> ();
      view.AddProperty<RestoreLayoutRuleView> ();
      view.AddProperty<StartSlideshowRuleView> ();
      view.AddProperty<StopSlideshowRuleView> ();
      view.AddProperty<VoiceFromClientStartRuleView> ();
      view.AddProperty<VoiceFromClientStopRuleView> ();
      view.AddProperty<VoiceOnClientStartRuleView> ();
      view.AddProperty<VoiceOnClientStopRuleView> ();
      view.AddProperty<VoiceOnServerRuleView> ();
      view.AddProperty<MailRuleView> ();
      view.AddProperty<PushRuleView> ();
      view.AddProperty<AcfaPerformActionRuleView> ();
    }

    public static List<IItem> CreateActionsItems ()
    {
      // Builds a two-level tree of category branches, with one leaf per rule view whose Data is
      // the view Type later consumed by OnAddParameter. Only the Programming branch starts
      // expanded.
      List<ItemDescription> descriptions = new List<ItemDescription> ();

      TreeItemDescription programmingBranchItem = CreateBranchItem (StringResources.RulesCategory_Programming);
      programmingBranchItem.Items.Add (CreateLeafItem<WaitAfterPreviousRuleView> ());
      programmingBranchItem.Items.Add (CreateLeafItem<WaitTimeoutRuleView> ());
      programmingBranchItem.Items.Add (CreateLeafItem<WaitRuleView> ());
      programmingBranchItem.Items.Add (CreateLeafItem<BreakExecutionRuleView> ());
      programmingBranchItem.Expanded = true;
      descriptions.Add (programmingBranchItem);

      TreeItemDescription cameraBranchItem = CreateBranchItem (StringResources.RulesCategory_Camera);
      cameraBranchItem.Items.Add (CreateLeafItem<CheckRecordInArchiveRuleView> ());
      cameraBranchItem.Items.Add (CreateLeafItem<CheckCameraArmStateRuleView> ());
      cameraBranchItem.Items.Add (CreateLeafItem<RecordRuleView> ());
      cameraBranchItem.Items.Add (CreateLeafItem<AlertRuleView> ());
      cameraBranchItem.Items.Add (CreateLeafItem<CancelAlertRuleView> ());
      cameraBranchItem.Items.Add (CreateLeafItem<SearchArchiveRuleView> ());
      cameraBranchItem.Items.Add (CreateLeafItem<OpenCameraRuleView> ());
      cameraBranchItem.Items.Add (CreateLeafItem<RelayRuleView> ());
      cameraBranchItem.Items.Add (CreateLeafItem<PresetRuleView> ());
      cameraBranchItem.Items.Add (CreateLeafItem<TourRuleView> ());
      cameraBranchItem.Items.Add (CreateLeafItem<ExportRuleView> ());
      cameraBranchItem.Items.Add (CreateLeafItem<ReplicationRuleView> ());
      cameraBranchItem.Items.Add (CreateLeafItem<ArmRuleView> ());
      cameraBranchItem.Items.Add (CreateLeafItem<DisarmRuleView> ());
      descriptions.Add (cameraBranchItem);

      TreeItemDescription generalBranchItem = CreateBranchItem (StringResources.RulesCategory_General);
      generalBranchItem.Items.Add (CreateLeafItem<ChangeDetectorStateRuleView> ());
      generalBranchItem.Items.Add (CreateLeafItem<RunMacroRuleView> ());
      generalBranchItem.Items.Add (CreateLeafItem<WebActionRuleView> ());
      generalBranchItem.Items.Add (CreateLeafItem<ProgramRuleView> ());
      generalBranchItem.Items.Add (CreateLeafItem<ProgramServerRuleView> ());
      descriptions.Add (generalBranchItem);

      TreeItemDescription monitorBranchItem = CreateBranchItem (StringResources.RulesCategory_Monitor);
      monitorBranchItem.Items.Add (CreateLeafItem<ShowMapRuleView> ());
      monitorBranchItem.Items.Add (CreateLeafItem<OpenLayoutRuleView> ());
      monitorBranchItem.Items.Add (CreateLeafItem<RestoreLayoutRuleView> ());
      monitorBranchItem.Items.Add (CreateLeafItem<StartSlideshowRuleView> ());
      monitorBranchItem.Items.Add (CreateLeafItem<StopSlideshowRuleView> ());
      descriptions.Add (monitorBranchItem);

      TreeItemDescription notificationBranchItem = CreateBranchItem (StringResources.RulesCategory_Notification);
      notificationBranchItem.Items.Add (CreateLeafItem<VoiceFromClientStartRuleView> ());
      notificationBranchItem.Items.Add (CreateLeafItem<VoiceFromClientStopRuleView> ());
      notificationBranchItem.Items.Add (CreateLeafItem<VoiceOnClientStartRuleView> ());
      notificationBranchItem.Items.Add (CreateLeafItem<VoiceOnClientStopRuleView> ());
      notificationBranchItem.Items.Add (CreateLeafItem<VoiceOnServerRuleView> ());
      notificationBranchItem.Items.Add (CreateLeafItem<MailRuleView> ());
      notificationBranchItem.Items.Add (CreateLeafItem<PushRuleView> ());
      descriptions.Add (notificationBranchItem);

      TreeItemDescription acfaBranchItem = CreateBranchItem (StringResources.RulesCategory_ACFA);
      acfaBranchItem.Items.Add (CreateLeafItem<AcfaPerformActionRuleView> ());
      descriptions.Add (acfaBranchItem);

      // Cast requires each description to implement IItem; otherwise ToList throws
      // InvalidCastException.
      return descriptions.Cast<IItem> ().ToList ();
    }

    protected override bool AddButtonVisible => true;

    protected override PopupMenu CreateMenu ()
    {
      // The popup hosts a tree view sized to its content, so the branch and leaf items from
      // CreateActionsItems show as an expandable tree.
      ItemTreeView view = new ItemTreeView (false) {AutoSize = true, HandleNavigationButtons = false};
      PopupMenu popupMenu = new PopupMenu (view);
      popupMenu.AutoSize = true;
      popupMenu.HideParents = false;
      return popupMenu;
    }

    protected override List<IItem> CreateItems () => CreateActionsItems ();

    private static TreeItemDescription CreateBranchItem (string text) =>
      new TreeItemDescription (text, null, false, false, null);

    /// <summary>
    /// The caption comes from GetCaption for the view type, and Data carries the type itself for
    /// OnAddParameter.
    /// </summary>
    private static ItemDescription CreateLeafItem<T> ()
    {
      Type type = typeof (T);
      return new ItemDescription (null, null)
             {
               Text = GetCaption (type),
               Data = type
             };
    }
  }
}
