/*
 * Edits one entry of the parent view's macro condition list. An event type is picked in a tree
 * combo, event sources are checked in a checkable tree, and type-specific controls are laid out
 * from the third layout row down. FillControls loads the event types, restores the selection from
 * the stored entry, then updateParametersAsync lays out the extra controls; picking a new type
 * reloads the sources under a fresh cancellation token. CurrentCondition reads and writes the
 * entry at SameTypeIndex, going through its group part when one exists. Control handlers patch
 * that entry in place, FillData rebuilds it, and handlers are detached while code sets control
 * values.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using ItemRepository = DRAREREX.Framework.UI.GraphicControls.UniversalControls.ListItem;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class EventFilterPropertyView : ViewWithProperties
    {
        /// <summary>
        /// Compared with a recognition type's List in updateParametersAsync; when they are equal,
        /// the presence and absence radios stay hidden.
        /// </summary>
        private static readonly string EmptyId = Guid.Empty.ToString();

        /// <summary>
        /// Only registered with _cleanup, so it is disposed together with the view.
        /// </summary>
        private readonly CancellationDisposable _cancellation = new CancellationDisposable();

        /// <summary>
        /// Column 0 of every row holds a validation icon, so data widgets start one column to the
        /// right.
        /// </summary>
        private readonly int startDataFieldColumn = 1;
        /// <summary>
        /// Rows 0 and 1 hold the event type and event source combos. hideAdditionalControls removes
        /// every row from this index on, and type-specific widgets go into this row, plus the next
        /// one for attribute filter rows.
        /// </summary>
        private readonly int mainParamsRow = 2;

        private readonly TableLayout _layout = new TableLayout { ProcessInvisibleItems = true };
        private readonly TreeComboBox _eventTypeComboBox = new TreeComboBox { NeedFilter = true };
        private readonly CheckTreeComboBox _eventSourceComboBox = new CheckTreeComboBox(null, null, "ComboBox.Box", "ComboBox.DropDownBtn", "ComboBox.Popup");
        /// <summary>
        /// Not readonly because every load replaces it. Disposing a CancellationDisposable cancels
        /// its token, so replacing it stops whatever load still holds the old token.
        /// </summary>
        private CancellationDisposable _fillControlsCancellation = new CancellationDisposable();
        /// <summary>
        /// Each icon is shown by UpdateValidationState when its matching check fails. The main
        /// parameters icon is placed in the layout only by the types that use it.
        /// </summary>
        private readonly UniversalWidget _eventTypeValidationIcon = createValidationIcon();
        private readonly UniversalWidget _eventSourceValidationIcon = createValidationIcon();
        private readonly UniversalWidget _mainParametersValidationIcon = createValidationIcon();

        private readonly TextBox _textFilter = new TextBox(true, true);
        private readonly Label _labelThreshold = new Label();
        private readonly Label _labelItem = new Label();
        private readonly Label _labelValue = new Label();
        private readonly Label _labelMin = new Label();
        private readonly Label _labelMax = new Label();
        private readonly Label _labelTrend = new Label();
        private readonly Label _labelEvent = new Label();
        private readonly Label _labelPreset = new Label();
        private readonly Label _labelFilter = new Label();
        /// <summary>
        /// Its value is written to DeviceStateMacroCondition.Threshold by the change handler and by
        /// FillData.
        /// </summary>
        private readonly SpinEdit _editThreshold = new SpinEdit { Max = 3600 };
        /// <summary>
        /// Its value is written to PtzMacroCondition.Preset by the change handler and by FillData.
        /// </summary>
        private readonly SpinEdit _editPreset = new SpinEdit { Max = 99 };
        private readonly TextBox _textItem = new TextBox(true, true);
        private readonly TextBox _textValue = new TextBox(true, true);
        private readonly TextBox _textDelta = new TextBox(true, true);
        private readonly ComboBox _comboTrend = new ComboBox { ReadOnly = true, NeedSelection = true };
        private readonly ComboBox _comboEvent = new ComboBox { ReadOnly = true, NeedSelection = true };
        private readonly ComboBox _comboEventValue = new ComboBox { ReadOnly = true, NeedSelection = true };
        /// <summary>
        /// Starts checked. For recognition types it stands for presence; for the
        /// "archive_channel_starving" statistics point it stands for Value 0, and _radio2 stands
        /// for Value 1. Only this button's CheckedChanged is wired, so both mappings are derived
        /// from _radio1's state alone.
        /// </summary>
        private readonly RadioButton _radio1 = new RadioButton { IsChecked = true };
        private readonly RadioButton _radio2 = new RadioButton();

        /// <summary>
        /// Receives true when a load starts and false when it ends. It is observed on the main
        /// thread, so onLoadingUpdate can touch controls even when the load finished elsewhere.
        /// </summary>
        private readonly Subject<bool> _onLoadingUpdate = new Subject<bool>();
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        /// <summary>
        /// Created in Create, so it is null before that. hideAdditionalControls runs earlier in
        /// Create, which is why it uses a null-conditional call.
        /// </summary>
        private AdditionalParameters _additionalParameters;
        /// <summary>
        /// The single accessor for the list entry this view edits; every handler reads and writes
        /// through it.
        /// </summary>
        private readonly CurrentCondition _conditionToUpdate;

        public EventFilterPropertyView()
        {
            // Subscribing once here routes every loading notification to onLoadingUpdate. The
            // subscription, the subject and the cancellation source are all released in Dispose
            // through _cleanup.
            _cleanup.Add(_onLoadingUpdate.ObserveOnMain().Subscribe(onLoadingUpdate));
            _cleanup.Add(_onLoadingUpdate);
            _cleanup.Add(_cancellation);

            // The helper keeps a reference back to this view and resolves the entry on every
            // access, so it follows changes of SameTypeIndex and replacements made by FillData.
            _conditionToUpdate = new CurrentCondition(this);
        }

        public bool AddEndingCondition { get; protected set; }

        public bool AddDeviceFromCondition { get; protected set; }

        public override string GetStatus()
        {
            // Reports the visible text of the selected event type, which is empty when nothing is
            // selected.
            return _eventTypeComboBox.Text;
        }

        public override object DataSource
        {
            set
            {
                // Assigning the same source again returns early, so the controls are not refilled
                // and pending edits are not reset.
                if (Source == value)
                    return;

                base.DataSource = value;
                if (Source != null)
                    // здесь лучше использовать синхронный вариант,
                    // поскольку работу с параметрами нужно начинать немедленно
                    RefillControls();
            }
        }

        /// <summary>
        /// Re-applies the stored checks to the source items that are already loaded. reloadData is
        /// false, and the only await in updateEventSourceComboBox sits in the reload branch, so the
        /// call runs to completion before it returns even though its task is dropped.
        /// </summary>
        public void UpdateEventSourceComboBox()
        {
            updateEventSourceComboBox(CancellationToken.None, false);
        }

        public override void Dispose()
        {
            // _cleanup goes first so that async continuations which test _cleanup.IsDisposed stop
            // before the pending fill is cancelled. Its disposal also releases the loading subject
            // that they would otherwise notify.
            _cleanup.Dispose();
            _fillControlsCancellation.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Builds the two fixed rows. On row 0 the icon sits in column 0, the type combo spans
        /// eight columns from column 1, and the remove button sits in column 9. Row 1 holds the
        /// source combo with the same span. Everything else is created hidden and placed later.
        /// </summary>
        protected override void Create()
        {
            _eventTypeComboBox.Name = "_eventTypeComboBox";
            _eventTypeComboBox.ItemSelected += eventTypeComboBox_ItemSelected;

            _eventSourceComboBox.Name = nameof(_eventSourceComboBox);
            _eventSourceComboBox.ItemButtonCheckedChanged += eventSourceComboBox_ItemButtonCheckedChanged;
            // Search text is applied as a filter on the source tree each time it changes.
            _eventSourceComboBox.SearchTextChanged += (o, e) => _eventSourceComboBox.ApplyFilter(_eventSourceComboBox.SearchText);
            _eventSourceComboBox.ReadOnly = true;
            _eventSourceComboBox.NeedFilter = true;
            _eventSourceComboBox.AutoSize = true;
            _eventSourceComboBox.UncheckOnDisable = false;
            _eventSourceComboBox.ShowSearchPanel = true;
            _eventSourceComboBox.Items.MultiSelect = true;

            // These cells must match mainParamsRow: hideAdditionalControls keeps exactly the rows
            // before it.
            _layout.Add(_eventTypeValidationIcon, 0, 0);
            _layout.Add(_eventTypeComboBox, startDataFieldColumn, 0, 8, 1);
            _layout.Add(CreateRemoveButton(), startDataFieldColumn + 8, 0);
            _layout.Add(_eventSourceValidationIcon, 0, 1);
            _layout.Add(_eventSourceComboBox, startDataFieldColumn, 1, 8, 1);
            Layout = _layout;
            AutoSize = true;

            // Trims the layout to the two fixed rows and hides every optional widget before any
            // handler is wired.
            hideAdditionalControls();

            // Each trend item carries its enum value as data, and comboTrend_ItemSelected and
            // FillData cast SelectedData back to that enum.
            _comboTrend.CreateItems(new[]
            {
                new ItemDescription(LocalizableResources.StringResources.Rules_Trend_None, StatisticsCondition.Types.Trend.EtNone),
                new ItemDescription(LocalizableResources.StringResources.Rules_Trend_Leaving, StatisticsCondition.Types.Trend.EtLeaving),
                new ItemDescription(LocalizableResources.StringResources.Rules_Trend_Rising, StatisticsCondition.Types.Trend.EtRising),
                new ItemDescription(LocalizableResources.StringResources.Rules_Trend_Falling, StatisticsCondition.Types.Trend.EtFalling)
            });
            // The trend selection handler is not attached yet, so choosing the first item here
            // does not write to any condition.
            _comboTrend.Selected = _comboTrend.Items.First();

            _labelThreshold.Text = LocalizableResources.StringResources.MacroRulesView_Threshold;
            _labelPreset.Text = LocalizableResources.StringResources.MacroRulesView_Preset;
            _labelItem.Text = LocalizableResources.StringResources.MacroRulesView_ItemRuleView;
            _labelMin.Text = LocalizableResources.StringResources.MacroRulesView_LeavingMinValue;
            _labelMax.Text = LocalizableResources.StringResources.MacroRulesView_LeavingMaxValue;
            _labelValue.Text = LocalizableResources.StringResources.MacroRulesView_Value;
            _labelTrend.Text = LocalizableResources.StringResources.MacroRulesView_Trend;
            _labelEvent.Text = LocalizableResources.StringResources.MacroRulesView_EventName;
            _labelFilter.Text = LocalizableResources.StringResources.MacroRulesView_Text;

            // Handlers are wired after the default values are set, so the defaults do not raise
            // IsModified or patch the entry.
            _editThreshold.ValueChanged += editThreshold_ValueChanged;
            _editPreset.ValueChanged += editPreset_ValueChanged;
            _textFilter.TextChanged += textFilter_TextChanged;
            _textDelta.TextChanged += textDelta_TextChanged;
            _textItem.TextChanged += textItem_TextChanged;
            _textValue.TextChanged += textValue_TextChanged;
            _comboTrend.ItemSelected += comboTrend_ItemSelected;
            _radio1.CheckedChanged += radio_CheckedChanged;
            _comboEvent.ItemSelected += comboEvent_ItemSelected;
            _comboEventValue.ItemSelected += comboEventValue_ItemSelected;

            // All optional widgets live in Controls from the start. Showing them is a matter of
            // placing them in _layout and setting IsVisible.
            Controls.Add(_labelThreshold);
            Controls.Add(_editThreshold);
            Controls.Add(_labelPreset);
            Controls.Add(_editPreset);
            Controls.Add(_labelFilter);
            Controls.Add(_textFilter);
            Controls.Add(_textDelta);
            Controls.Add(_textItem);
            Controls.Add(_comboTrend);
            Controls.Add(_comboEvent);
            Controls.Add(_comboEventValue);
            Controls.Add(_textValue);
            Controls.Add(_labelMin);
            Controls.Add(_labelMax);
            Controls.Add(_labelItem);
            Controls.Add(_labelTrend);
            Controls.Add(_labelValue);
            Controls.Add(_labelEvent);
            Controls.Add(_radio1);
            Controls.Add(_radio2);
            Controls.Add(_mainParametersValidationIcon);

            // The guard keeps a second Create call from building a second parameter block. The
            // block adds its rows and add button to this view's Controls.
            if (_additionalParameters == null)
            {
                _additionalParameters = new AdditionalParameters(Controls);
                _additionalParameters.DataChanged += additionalParameters_Changed;
            }
        }

        protected override Button CreateRemoveButton()
        {
            // The button is stored in RemoveButton and also returned so Create can place it in the
            // layout.
            RemoveButton = new Button("SpinControl.Minus", stretch: false);
            return RemoveButton;
        }

        /// <summary>
        /// The icon's fixed size comes from the image's minimum size, so it keeps a stable
        /// footprint in column 0. It starts hidden until a validation check fails.
        /// </summary>
        private static UniversalWidget createValidationIcon()
        {
            var icon = new UniversalWidget
            {
                BackgroundImage = new WidgetResourceImage("Rules.Error")
            };
            icon.FixedSize = icon.BackgroundImage.MinSize;
            icon.IsVisible = false;
            return icon;
        }

        /// <summary>
        /// Yields the parent's condition list when the parent implements IMacroConditions,
        /// otherwise null. Callers index into it directly with SameTypeIndex.
        /// </summary>
        private List<MacroCondition> conditions
        {
            get
            {
                return ParentView is IMacroConditions macroCondition
                           ? macroCondition.Conditions
                           : null;
            }
        }

        protected override void OnBeforeRemoved(bool byRemoveButton)
        {
            base.OnBeforeRemoved(byRemoveButton);
            // Only a removal through the remove button drops the entry from the list. Entries
            // after it then shift down by one index.
            if (byRemoveButton)
            {
                conditions.RemoveAt(SameTypeIndex);
            }
        }

        /// <summary>
        /// The data source as a MacroDataSource, or null when another type is assigned. It supplies
        /// the macro, the root collections and the tree builder.
        /// </summary>
        protected MacroDataSource Source
        {
            get { return DataSourceObject as MacroDataSource; }
        }

        /// <summary>
        /// A view over conditions[SameTypeIndex]. Each typed property below reads from, and writes
        /// to, the entry's Group when the entry has one, and the entry itself otherwise. When the
        /// list slot is null, getters return null and setters do nothing. Since FillData assigns
        /// Group before it sets any typed part, a grouped entry keeps its typed data in the group.
        /// </summary>
        private class CurrentCondition
        {
            private readonly EventFilterPropertyView _filter;

            public CurrentCondition(EventFilterPropertyView filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// True only when the slot holds an entry whose Group is set; a null slot gives false
            /// because groupCondition uses a null-conditional access.
            /// </summary>
            public bool IsGroupCondition
            {
                get { return groupCondition != null; }
            }

            /// <summary>
            /// True when the list slot is null. Both comparison methods then report no match, and
            /// fillItemsAsync skips restoring a selection.
            /// </summary>
            public bool IsEmpty
            {
                get { return macroCondition == null; }
            }

            public AcfaMacroCondition Acfa
            {
                get
                {
                    if (IsGroupCondition)
                        return groupCondition.Acfa;
                    return macroCondition?.Acfa;
                }
                set
                {
                    // In the group case only the group's field changes, and the entry's own field
                    // of the same name is left as it was.
                    if (IsGroupCondition)
                        groupCondition.Acfa = value;
                    else if (macroCondition != null)
                        macroCondition.Acfa = value;
                }
            }

            public DetectorMacroCondition Detector
            {
                get
                {
                    if (IsGroupCondition)
                        return groupCondition.Detector;
                    return macroCondition?.Detector;
                }
                set
                {
                    if (IsGroupCondition)
                        groupCondition.Detector = value;
                    else if (macroCondition != null)
                        macroCondition.Detector = value;
                }
            }

            public TimeZoneMacroCondition Timezone
            {
                get
                {
                    if (IsGroupCondition)
                        return groupCondition.Timezone;
                    return macroCondition?.Timezone;
                }
                set
                {
                    if (IsGroupCondition)
                        groupCondition.Timezone = value;
                    else if (macroCondition != null)
                        macroCondition.Timezone = value;
                }
            }

            public AlertMacroCondition Alert
            {
                get
                {
                    if (IsGroupCondition)
                        return groupCondition.Alert;
                    return macroCondition?.Alert;
                }
                set
                {
                    if (IsGroupCondition)
                        groupCondition.Alert = value;
                    else if (macroCondition != null)
                        macroCondition.Alert = value;
                }
            }

            public DeviceStateMacroCondition Device
            {
                get
                {
                    if (IsGroupCondition)
                        return groupCondition.Device;
                    return macroCondition?.Device;
                }
                set
                {
                    if (IsGroupCondition)
                        groupCondition.Device = value;
                    else if (macroCondition != null)
                        macroCondition.Device = value;
                }
            }

            public WriteArchiveMacroCondition ArchiveWrite
            {
                get
                {
                    if (IsGroupCondition)
                        return groupCondition.ArchiveWrite;
                    return macroCondition?.ArchiveWrite;
                }
                set
                {
                    if (IsGroupCondition)
                        groupCondition.ArchiveWrite = value;
                    else if (macroCondition != null)
                        macroCondition.ArchiveWrite = value;
                }
            }

            public RelayMacroCondition Relay
            {
                get
                {
                    if (IsGroupCondition)
                        return groupCondition.Relay;
                    return macroCondition?.Relay;
                }
                set
                {
                    if (IsGroupCondition)
                        groupCondition.Relay = value;
                    else if (macroCondition != null)
                        macroCondition.Relay = value;
                }
            }

            public VolumeHealthMacroCondition VolumeHealth
            {
                get
                {
                    if (IsGroupCondition)
                        return groupCondition.VolumeHealth;
                    return macroCondition?.VolumeHealth;
                }
                set
                {
                    if (IsGroupCondition)
                        groupCondition.VolumeHealth = value;
                    else if (macroCondition != null)
                        macroCondition.VolumeHealth = value;
                }
            }

            public ServerStateMacroCondition ServerState
            {
                get
                {
                    if (IsGroupCondition)
                        return groupCondition.ServerState;
                    return macroCondition?.ServerState;
                }
                set
                {
                    if (IsGroupCondition)
                        groupCondition.ServerState = value;
                    else if (macroCondition != null)
                        macroCondition.ServerState = value;
                }
            }

            public LicenseServerCondition License
            {
                get
                {
                    if (IsGroupCondition)
                        return groupCondition.License;
                    return macroCondition?.License;
                }
                set
                {
                    if (IsGroupCondition)
                        groupCondition.License = value;
                    else if (macroCondition != null)
                        macroCondition.License = value;
                }
            }

            public TextEventCondition Text
            {
                get
                {
                    if (IsGroupCondition)
                        return groupCondition.Text;
                    return macroCondition?.Text;
                }
                set
                {
                    if (IsGroupCondition)
                        groupCondition.Text = value;
                    else if (macroCondition != null)
                        macroCondition.Text = value;
                }
            }

            public ArmStateCondition Arm
            {
                get
                {
                    if (IsGroupCondition)
                        return groupCondition.Arm;
                    return macroCondition?.Arm;
                }
                set
                {
                    if (IsGroupCondition)
                        groupCondition.Arm = value;
                    else if (macroCondition != null)
                        macroCondition.Arm = value;
                }
            }

            public PtzMacroCondition Ptz
            {
                get
                {
                    if (IsGroupCondition)
                        return groupCondition.Ptz;
                    return macroCondition?.Ptz;
                }
                set
                {
                    if (IsGroupCondition)
                        groupCondition.Ptz = value;
                    else if (macroCondition != null)
                        macroCondition.Ptz = value;
                }
            }

            public RecognitionMacroCondition Recognition
            {
                get
                {
                    if (IsGroupCondition)
                        return groupCondition.Recognition;
                    return macroCondition?.Recognition;
                }
                set
                {
                    if (IsGroupCondition)
                        groupCondition.Recognition = value;
                    else if (macroCondition != null)
                        macroCondition.Recognition = value;
                }
            }

            public StatisticsCondition Statistics
            {
                get
                {
                    if (IsGroupCondition)
                        return groupCondition.Statistics;
                    return macroCondition?.Statistics;
                }
                set
                {
                    if (IsGroupCondition)
                        groupCondition.Statistics = value;
                    else if (macroCondition != null)
                        macroCondition.Statistics = value;
                }
            }

            /// <summary>
            /// Reads the source objects from the whole entry, not from its group, even for grouped
            /// entries.
            /// </summary>
            public string[] GetObjects()
            {
                return MacroConditionExtentions.GetObjects(macroCondition);
            }

            /// <summary>
            /// Stores source keys on the whole entry. FillData calls it right after creating the
            /// typed part, with the keys taken from the checked source items.
            /// </summary>
            public void SetObjects(IEnumerable<string> guidOrAccessPoints)
            {
                MacroConditionExtentions.SetObjects(macroCondition, guidOrAccessPoints);
            }

            /// <summary>
            /// Resolved on every access from the parent's list, so it always reflects the current
            /// slot, including a fresh entry assigned by FillData.
            /// </summary>
            private MacroCondition macroCondition
            {
                get { return _filter.conditions[_filter.SameTypeIndex]; }
            }

            private GroupCondition groupCondition
            {
                // Null when the slot is null or the entry carries no Group.
                get { return _filter.conditions[_filter.SameTypeIndex]?.Group; }
            }
        }

        /// <summary>
        /// Runs when the user picks an event type. It cancels any running load, shows loading
        /// state, loads and fills the source tree for the new type, fixes the "device from
        /// condition" check, lays out the type's parameters with rebind true so ACFA events are
        /// fetched for the new access point, then refreshes data and validation. Cancellation by a
        /// newer selection ends it silently.
        /// </summary>
        private async void eventTypeComboBox_ItemSelected(object sender, EventArgs e)
        {
            // Selections arriving after disposal are ignored, because the subject and the token
            // sources are already gone.
            if (_cleanup.IsDisposed)
                return;

            // Replacing the token source cancels a fill still running from FillControls or an
            // earlier selection; the load below uses the new token, which is cancelled by the
            // next selection or on dispose.
            _fillControlsCancellation.Dispose();
            _fillControlsCancellation = new CancellationDisposable();
            var token = _fillControlsCancellation.Token;

            _onLoadingUpdate.OnNext(true);
            try
            {
                var eventSourceItems = await loadEventSourceItemsAsync(token).ConfigureAwait(true);
                // A newer selection may cancel this token while the load is awaited. Checking here
                // keeps stale items out of the combo.
                token.ThrowIfCancellationRequested();

                _eventSourceComboBox.CreateItems(eventSourceItems);

                // The new tree starts unchecked, so this step checks the special item when it
                // exists and nothing else is checked.
                autoSelectDeviceFromConditionItem();
                _eventSourceComboBox.UpdateCheckedItemsText();

                await updateParametersAsync(true, token).ConfigureAwait(true);
                // updateParametersAsync logs exceptions instead of rethrowing them, so this check
                // is what stops the handler after a cancellation during the parameter load.
                token.ThrowIfCancellationRequested();

                RefillData();
                UpdateValidationState();
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                // After disposal the subject has been disposed through _cleanup, and Rx subjects
                // throw on OnNext once disposed.
                if (!_cleanup.IsDisposed)
                    _onLoadingUpdate.OnNext(false);
            }
        }

        /// <summary>
        /// Keeps the special "device from condition" item in step with the other checks, then
        /// rebuilds the stored entry. Changes made while the combo is updating, or by senders that
        /// are not tree items, are ignored.
        /// </summary>
        private void eventSourceComboBox_ItemButtonCheckedChanged(object sender, EventArgs e)
        {
            if (_eventSourceComboBox.IsUpdating || !(sender is CheckTreeItem treeItem))
                return;

            // The special item is recognised by its localized text, the same test
            // getDeviceFromConditionItem uses.
            if (treeItem.Text == LocalizableResources.StringResources.Rules_DeviceFromCondition)
            {
                // нельзя отметить лишь пункт "device from condition", иначе будет нарушена отметка его потомков,
                // поэтому нужно по крайней мере еще один пункт отметить,
                // а если снимают отметку "device from condition", то все пункты нужно снять

                if (treeItem.IsChecked)
                {
                    // сначала нужно снять отметки с остальных, иначе будет создано пустое поле ввода

                    var checkedItems = _eventSourceComboBox.GetCheckedItems(true).Where(x => x != treeItem).ToList();

                    _eventSourceComboBox.Update(() =>
                    {
                        checkedItems.ForEach(x => x.IsChecked = false);
                    });

                    // Checked state is propagated for the items that were just cleared, so their
                    // parents and children follow.
                    _eventSourceComboBox.UpdateCheckedState(checkedItems, false);
                }
                else
                {
                    // принудительно отмечаем обратно, иначе все останутся без отметок
                    _eventSourceComboBox.Update(() =>
                    {
                        // Re-checking happens inside Update, so this handler is not re-entered
                        // through IsUpdating. The early return skips RefillData, so the stored
                        // entry is left as it was.
                        treeItem.IsChecked = true;
                    });

                    return;
                }
            }
            else
            {
                // Propagates the new state of an ordinary item. The next step then unchecks the
                // special item once something else is checked, or checks it again when nothing is.
                _eventSourceComboBox.UpdateCheckedState(new[] { treeItem }, true);
                autoSelectDeviceFromConditionItem();
            }

            // Runs for every change that got past the early returns, so the stored entry is
            // rebuilt from the current checks and the icons refresh.
            RefillData();
            UpdateValidationState();
        }

        private CheckTreeItem getDeviceFromConditionItem()
        {
            // Without AddDeviceFromCondition the special item is never looked for, and the callers
            // treat it as absent.
            if (!AddDeviceFromCondition)
                return null;

            // Only top-level items are searched, not nested ones.
            return _eventSourceComboBox.Items
                .OfType<CheckTreeItem>()
                .FirstOrDefault(x => x.Text == LocalizableResources.StringResources.Rules_DeviceFromCondition);
        }

        /// <summary>
        /// Пункт меню "device from condition" должен быть либо отметкан, либо нет.
        /// Даже если все пункты были отменены, то программа должна сама отметить этот пункт,
        /// чтобы не остались без отметки
        /// </summary>
        private void autoSelectDeviceFromConditionItem()
        {
            var deviceFromConditionItem = getDeviceFromConditionItem();
            if (deviceFromConditionItem == null)
                return;

            // Counts every checked item except the special one. The flip below keeps the special
            // item checked exactly when nothing else is. For example, with one camera checked and
            // the special item still checked, hasChecked and IsChecked are both true, so the
            // special item is unchecked. With nothing checked and the special item unchecked, both
            // are false, so it is checked.
            var hasChecked = _eventSourceComboBox.GetCheckedItems(true).Any(x => x != deviceFromConditionItem);
            if (hasChecked == deviceFromConditionItem.IsChecked)
                deviceFromConditionItem.IsChecked = !deviceFromConditionItem.IsChecked;
        }

        private void radio_CheckedChanged(object sender, EventArgs e)
        {
            // For the statistics case _radio1 checked gives Value 0 and unchecked gives 1. For
            // recognition, Presence follows _radio1 directly. IsModified is set even when neither
            // part exists.
            var statistics = _conditionToUpdate.Statistics;
            if (statistics != null)
                statistics.Value = !_radio1.IsChecked ? 1 : 0;
            else
            {
                var recognition = _conditionToUpdate.Recognition;
                if (recognition != null)
                    recognition.Presence = _radio1.IsChecked;
            }
            IsModified = true;
        }

        private void editThreshold_ValueChanged(object sender, EventArgs e)
        {
            // Writes the threshold only for device-state entries; the view is marked modified in
            // every case.
            var device = _conditionToUpdate.Device;
            if (device != null)
                device.Threshold = _editThreshold.Value;
            IsModified = true;
        }

        private void editPreset_ValueChanged(object sender, EventArgs e)
        {
            // Writes the preset only for PTZ entries; the view is marked modified in every case.
            var ptz = _conditionToUpdate.Ptz;
            if (ptz != null)
                ptz.Preset = _editPreset.Value;
            IsModified = true;
        }

        private void textFilter_TextChanged(object sender, EventArgs e)
        {
            // Patches the text entry in place, and validation refreshes because an empty filter is
            // invalid while the filter box is visible.
            var text = _conditionToUpdate.Text;
            if (text != null)
                text.Text = _textFilter.Text;
            UpdateValidationState();
            IsModified = true;
        }

        private void textItem_TextChanged(object sender, EventArgs e)
        {
            // текст группового условия не должен изменяться при изменении этого параметра
            if (_conditionToUpdate.Statistics != null)
                FillData();
            UpdateValidationState();
            IsModified = true;
        }

        private void comboTrend_ItemSelected(object sender, EventArgs e)
        {
            var statistics = _conditionToUpdate.Statistics;
            if (statistics != null)
            {
                // SelectedData holds the Trend value attached in Create. Laying out again moves or
                // hides the min, max and value widgets to suit the new trend.
                statistics.Trend = (StatisticsCondition.Types.Trend)_comboTrend.SelectedData;
                updateStatisticsParamsVisibility();
            }
            
            UpdateValidationState();
            IsModified = true;
        }

        private void comboEvent_ItemSelected(object sender, EventArgs e)
        {
            var acfaMacroCondition = _conditionToUpdate.Acfa;
            if (acfaMacroCondition != null)
            {
                // The previous event and its parameter detail are dropped first. A selection with
                // no device event data therefore leaves an empty Id and no details.
                acfaMacroCondition.Event.Id = "";
                acfaMacroCondition.Event.Details.Clear();

                var deviceEvent = _comboEvent.SelectedData as IDeviceEvent;
                if (deviceEvent != null)
                    acfaMacroCondition.Event.Id = deviceEvent.Name;
                // Rebuilds the parameter list for the chosen event, which also clears the
                // parameter and value texts.
                fillComboEventValues();
            }
            IsModified = true;
        }

        private void comboEventValue_ItemSelected(object sender, EventArgs e)
        {
            var acfaMacroCondition = _conditionToUpdate.Acfa;
            if (acfaMacroCondition != null)
            {
                // At most one detail is kept: it is cleared here and rebuilt only when a real
                // parameter is selected. The "All" item carries null data and takes the else
                // branch.
                acfaMacroCondition.Event.Details.Clear();

                var param = _comboEventValue.SelectedData as IDeviceEventParameter;
                if (param != null)
                {
                    _labelValue.IsVisible = _textValue.IsVisible = true;
                    acfaMacroCondition.Event.Details.Add(
                        new SpecialFilter { Key = param.Name });
                    // The detail is added with just its key. _textValue's handler stays attached,
                    // so the default value set here can reach the detail through
                    // textValue_TextChanged.
                    _textValue.Text = param.DefaultValue?.ToString();
                }
                else
                {
                    _textValue.Text = string.Empty;
                    _labelValue.IsVisible = _textValue.IsVisible = false;
                }
            }

            UpdateValidationState();
            IsModified = true;
        }

        /// <summary>
        /// _textDelta holds the lower bound and _textValue the upper one, and Delta stores their
        /// difference. For example Value 80 with a lower bound of 20 gives Delta 60, and
        /// setSelectedDataAsync shows 80 − 60 = 20 again. When the lower bound does not parse
        /// nothing is written; when only the value fails, Delta becomes 0.
        /// </summary>
        private void textDelta_TextChanged(object sender, EventArgs e)
        {
            var condition = _conditionToUpdate.Statistics;
            if (condition != null && double.TryParse(_textDelta.Text, out var delta))
            {
                if (double.TryParse(_textValue.Text, out var value))
                    condition.Delta = value - delta;
                else
                    condition.Delta = 0;
            }
            UpdateValidationState();
            IsModified = true;
        }

        private void textValue_TextChanged(object sender, EventArgs e)
        {
            // The value is trimmed before parsing, while _textDelta is parsed as typed.
            var strValue = _textValue.Text.Trim();
            var condition = _conditionToUpdate.Statistics;
            // A statistics entry takes the number and recomputes Delta against the current lower
            // bound. Any other case, including statistics text that does not parse, falls through
            // to the ACFA branch.
            if (condition != null && double.TryParse(strValue, out double value))
            {
                condition.Value = value;
                if (double.TryParse(_textDelta.Text, out var delta))
                    condition.Delta = value - delta;
            }
            else
            {
                var acfaCondition = _conditionToUpdate.Acfa;
                if (acfaCondition != null)
                {
                    var param = _comboEventValue.SelectedData as IDeviceEventParameter;
                    if (param != null)
                    {
                        // Only the first detail is updated; comboEventValue_ItemSelected and
                        // FillData keep at most one. A string parameter stores the text as is,
                        // while other types store it only when it parses as a double, so
                        // unparseable text leaves the old value.
                        var filter = acfaCondition.Event.Details.FirstOrDefault();
                        if (filter != null)
                        {
                            if (param.Type == typeof(string))
                                filter.StringValue = strValue;
                            else if (double.TryParse(strValue, out var temp))
                                filter.DoubleValue = temp;
                        }
                    }
                }
            }

            UpdateValidationState();
            IsModified = true;
        }

        /// <summary>
        /// Copies the current filter rows into the entry. A detector part takes precedence; a
        /// recognition part is updated only for the Attribute detection type. Other types ignore
        /// the change and IsModified stays unchanged.
        /// </summary>
        private void additionalParameters_Changed(object sender, EventArgs e)
        {
            var aiCondition = _conditionToUpdate.Detector;
            if (aiCondition != null)
            {
                // Details are replaced as a whole rather than merged, so removed rows disappear
                // from the entry.
                aiCondition.Details.Clear();
                _additionalParameters.GetData().ForEach(x => aiCondition.Details.Add(x));
                IsModified = true;
                return;
            }

            var recognitionCondition = _conditionToUpdate.Recognition;
            if (recognitionCondition?.Type == RecognitionMacroCondition.Types.DetectionType.Attribute)
            {
                recognitionCondition.Details.Clear();
                _additionalParameters.GetData().ForEach(x => recognitionCondition.Details.Add(x));
                IsModified = true;
            }
        }

        /// <summary>
        /// Lists the device events of the ACFA component found for the access point, sorted by
        /// display name. When no component is found the list is empty and the event label and combo
        /// are hidden.
        /// </summary>
        private async Task fillComboAcfaEventsAsync(string accessPoint, CancellationToken token)
        {
            var comboItems = Enumerable.Empty<ItemDescription>();

            var acfa = await Source.Root.DomainComponentCollections.GetAcfaComponentAsync(accessPoint, true, token);
            if (acfa != null)
            {
                var events = await acfa.Device.GetEventsAsync(token);
                comboItems = events.Select(item => new ItemDescription(item.DisplayName, item));
            }

            _comboEvent.CreateItems(comboItems.OrderBy(item => item.Text));

            _labelEvent.IsVisible = _comboEvent.IsVisible = comboItems.Any();
        }

        /// <summary>
        /// Clears the parameter and value texts and builds the parameter list for the selected
        /// event, sorted by display name and followed by an "All" item with null data. Without a
        /// selected event the list stays empty.
        /// </summary>
        private void fillComboEventValues()
        {
            var comboItems = new List<ItemDescription>();
            _comboEventValue.Text = string.Empty;
            _textValue.Text = string.Empty;

            if (_comboEvent.SelectedData is IDeviceEvent deviceEvent)
            {
                comboItems.AddRange(deviceEvent.Parameters.OrderBy(item => item.DisplayName)
                    .Select(param => new ItemDescription(param.DisplayName, param)));
                comboItems.Add(new ItemDescription(LocalizableResources.StringResources.Global_All, null));
            }

            _comboEventValue.CreateItems(comboItems);
            // условия на метод "все" не распространяется
            _labelItem.IsVisible = _comboEventValue.IsVisible = comboItems.Any(item => item.Data != null);
            // The value box is shown only while a real parameter is selected.
            _labelValue.IsVisible = _textValue.IsVisible = _comboEventValue.SelectedData != null;
        }

        private void hideAdditionalControls()
        {
            // Drops every row after the two fixed ones, so the previous type's widgets leave the
            // layout while staying in Controls, hidden.
            while (_layout.Rows > mainParamsRow)
                _layout.RemoveLastRow();

            _labelThreshold.IsVisible = _editThreshold.IsVisible = false;
            _labelPreset.IsVisible = _editPreset.IsVisible = false;
            _labelItem.IsVisible = false;
            _labelValue.IsVisible = false;
            _labelMin.IsVisible = false;
            _labelMax.IsVisible = false;
            _textDelta.IsVisible = false;
            _textItem.IsVisible = false;
            _comboTrend.IsVisible = false;
            _textValue.IsVisible = false;
            _labelTrend.IsVisible = false;
            _textFilter.IsVisible = false;
            _labelFilter.IsVisible = false;
            _radio1.IsVisible = false;
            _radio2.IsVisible = false;
            _labelValue.IsVisible = false;
            _labelEvent.IsVisible = _comboEvent.IsVisible = _comboEventValue.IsVisible = false;
            // Also removes the filter rows from Controls. Validation then refreshes, since hidden
            // widgets count as valid.
            _additionalParameters?.Clear();
            UpdateValidationState();
        }

        /// <summary>
        /// Lays out row 2 for statistics types, starting from all statistics widgets hidden. For
        /// "disk_space_usage" with the Leaving trend the columns are: icon 0, item label 1, item
        /// box 2, trend label 3, trend combo 4, min label 5, min box 6, max label 7, value box 8.
        /// Without the item box the trend combo spans columns 2–3, and min starts at column 4.
        /// </summary>
        private void updateStatisticsParamsVisibility()
        {
            if (_eventTypeComboBox.SelectedData is StatisticsCondition statistic)
            {
                var colStart = startDataFieldColumn;
                var row = mainParamsRow;
                _radio1.IsVisible = _radio2.IsVisible = false;
                _labelItem.IsVisible = _textItem.IsVisible = false;
                _labelTrend.IsVisible = _comboTrend.IsVisible = false;
                _labelMin.IsVisible = _labelMax.IsVisible = _textDelta.IsVisible = false;
                _labelValue.IsVisible = _textValue.IsVisible = false;
                // This point shows only the two radios, in columns 1 and 2, with the second
                // spanning two columns. It gets no validation icon, and the method returns before
                // the trend widgets.
                if (statistic.Point == "archive_channel_starving")
                {
                    _radio1.Text = LocalizableResources.StringResources.MacroRulesView_Interrupt;
                    _radio2.Text = LocalizableResources.StringResources.MacroRulesView_Recovery;
                    _layout.Add(_radio1, colStart++, row);
                    _layout.Add(_radio2, colStart++, row, 2, 1);
                    _radio2.IsVisible = _radio1.IsVisible = true;
                    return;
                }

                _layout.Add(_mainParametersValidationIcon, 0, row);
                if (statistic.Point == "disk_space_usage")
                {
                    _layout.Add(_labelItem, colStart++, row);
                    _layout.Add(_textItem, colStart++, row);
                    _labelItem.IsVisible = _textItem.IsVisible = true;
                }

                _layout.Add(_labelTrend, colStart++, row);
                // The span depends on _textItem.IsVisible, which was set just above, so the trend
                // combo fills the gap left by a missing item field.
                _layout.Add(_comboTrend, colStart++, row, _textItem.IsVisible ? 1 : 2, 1);
                _comboTrend.IsVisible = _labelTrend.IsVisible = true;
                // Matches the extra span, so both paths continue at the same column.
                if (!_textItem.IsVisible)
                    colStart++;

                // None shows nothing after the trend. Leaving shows the min and max pair. Any
                // other trend shows one value box.
                var value = (StatisticsCondition.Types.Trend)_comboTrend.SelectedData;
                if (value == StatisticsCondition.Types.Trend.EtLeaving)
                {
                    _layout.Add(_labelMin, colStart++, row);
                    _layout.Add(_textDelta, colStart++, row);
                    _layout.Add(_labelMax, colStart++, row);
                    _layout.Add(_textValue, colStart++, row);
                    _labelMin.IsVisible = _textDelta.IsVisible = _labelMax.IsVisible = _textValue.IsVisible = true;
                    return;
                }
                
                if (value != StatisticsCondition.Types.Trend.EtNone)
                {
                    _layout.Add(_labelValue, colStart++, row);
                    _layout.Add(_textValue, colStart++, row);
                    _labelValue.IsVisible = _textValue.IsVisible = true;
                }
            }
        }

        private void onLoadingUpdate(bool isLoading)
        {
            if (_cleanup.IsDisposed)
                return;

            // The isLoading argument is not used: the source combo is enabled whenever a type is
            // selected, unless that type is the "condition from condition" item or sits under the
            // "device from condition" parent.
            _eventSourceComboBox.IsEnabled = _eventTypeComboBox.Selected != null && (!(_eventTypeComboBox.Selected is TreeItem item) || (item.Text != LocalizableResources.StringResources.Rules_ConditionFromCondition
                                                                                                                                          && item.ParentItem?.Text != LocalizableResources.StringResources.Rules_DeviceFromCondition));
            UpdateValidationState();
        }

        /// <summary>
        /// The initial load. It cancels any running load, shows loading state, fills the type tree
        /// and restores the stored selection. A cancellation by a later load is swallowed.
        /// </summary>
        protected override async Task FillControls()
        {
            if (_cleanup.IsDisposed)
                return;

            _fillControlsCancellation.Dispose();
            _fillControlsCancellation = new CancellationDisposable();

            _onLoadingUpdate.OnNext(true);
            try
            {
                await fillItemsAsync(_fillControlsCancellation.Token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                if (!_cleanup.IsDisposed)
                    _onLoadingUpdate.OnNext(false);
            }
        }

        /// <summary>
        /// Loads the type items, then restores the stored selection when an entry exists, then lays
        /// out parameters with rebind false. Reloading the ACFA events is skipped here because
        /// setSelectedDataAsync has already filled them.
        /// </summary>
        private async Task fillItemsAsync(CancellationToken token)
        {
            var eventTypeItems = await loadEventTypeItemsAsync(token).ConfigureAwait(true);
            // A newer load may have replaced the token during the await, so stale type items are
            // not applied.
            token.ThrowIfCancellationRequested();

            if (!IsDisposed)
            {
                _eventTypeComboBox.CreateItems(eventTypeItems);

                if (!_conditionToUpdate.IsEmpty)
                    await setSelectedDataAsync(token).ConfigureAwait(true);

                token.ThrowIfCancellationRequested();

                await updateParametersAsync(false, token).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Selects the stored type and checks its sources, then copies the stored values into the
        /// matching controls. Each control's handler is detached while its value is set, so the
        /// copy is not written back or counted as a change. If no type item matches, only the two
        /// combos are updated.
        /// </summary>
        private async Task setSelectedDataAsync(CancellationToken token)
        {
            await updateEventTypeComboBox(token).ConfigureAwait(true);
            await updateEventSourceComboBox(token).ConfigureAwait(true);
            if (_eventTypeComboBox.Selected == null)
                return;

            var statistics = _conditionToUpdate.Statistics;
            if (statistics != null)
            {
                if (statistics.Point == "archive_channel_starving")
                {
                    _radio1.CheckedChanged -= radio_CheckedChanged;
                    // Value 0 checks _radio1 and Value 1 checks _radio2; any other value leaves
                    // both unchecked.
                    _radio1.IsChecked = statistics.Value == 0;
                    _radio2.IsChecked = statistics.Value == 1;
                    _radio1.CheckedChanged += radio_CheckedChanged;
                }
                else
                {
                    _comboTrend.ItemSelected -= comboTrend_ItemSelected;
                    _comboTrend.SelectedData = statistics.Trend;
                    // Runs after the trend is set so the layout matches it; the trend handler is
                    // detached meanwhile so no write-back happens.
                    updateStatisticsParamsVisibility();
                    _comboTrend.ItemSelected += comboTrend_ItemSelected;

                    if (statistics.Point == "disk_space_usage")
                    {
                        _textItem.TextChanged -= textItem_TextChanged;
                        // Shows the part after the last '@', or the whole string when there is
                        // none.
                        _textItem.Text = statistics.Item.Split('@').Last();
                        _textItem.TextChanged += textItem_TextChanged;
                    }

                    _textValue.TextChanged -= textValue_TextChanged;
                    _textValue.Text = $"{statistics.Value}";
                    _textValue.TextChanged += textValue_TextChanged;
                    _textDelta.TextChanged -= textDelta_TextChanged;
                    // The lower bound is rebuilt as Value − Delta, the inverse of
                    // textDelta_TextChanged.
                    _textDelta.Text = $"{statistics.Value - statistics.Delta}";
                    _textDelta.TextChanged += textDelta_TextChanged;
                }
            }
            else if (_conditionToUpdate.Recognition is RecognitionMacroCondition recognition)
            {
                _radio1.CheckedChanged -= radio_CheckedChanged;
                _radio1.IsChecked = recognition.Presence;
                _radio2.IsChecked = !recognition.Presence;
                _radio1.CheckedChanged += radio_CheckedChanged;

                if (recognition.Type == RecognitionMacroCondition.Types.DetectionType.Attribute)
                {
                    // Filter rows are restored only for the Attribute detection type, the same
                    // rule additionalParameters_Changed applies when writing.
                    _additionalParameters.Populate(recognition.Details);
                }
            }
            else if (_conditionToUpdate.Text is TextEventCondition filterCondition)
            {
                _textFilter.TextChanged -= textFilter_TextChanged;
                _textFilter.Text = filterCondition.Text;
                _textFilter.TextChanged += textFilter_TextChanged;
            }
            else if (_conditionToUpdate.Acfa is AcfaMacroCondition acfaCondition)
            {
                string accessPoint;
                switch (_eventTypeComboBox.SelectedData)
                {
                    case EventSourceTreeBuilder.AcfaMacroConditionWrapper converter:
                        // The access point comes from the selected ACFA type wrapper when it has
                        // one, and otherwise from the object stored on the entry.
                        accessPoint = converter.AccessPoint ?? acfaCondition.Object;
                        break;
                    default:
                        accessPoint = acfaCondition.Object;
                        break;
                }

                _comboEvent.ItemSelected -= comboEvent_ItemSelected;
                await fillComboAcfaEventsAsync(accessPoint, token).ConfigureAwait(true);
                _comboEvent.ItemSelected += comboEvent_ItemSelected;
                token.ThrowIfCancellationRequested();

                // An item with null data matches only when the stored event Id is empty; other
                // items match on the event name.
                var selectedAcfaEvent = _comboEvent.Items.FirstOrDefault(
                    item => item.Data == null && acfaCondition.Event.Id.IsNullOrEmpty() ||
                            (item.Data.As<IDeviceEvent>().Name == acfaCondition.Event.Id));
                if (selectedAcfaEvent != null)
                {
                    _comboEvent.ItemSelected -= comboEvent_ItemSelected;
                    _comboEventValue.ItemSelected -= comboEventValue_ItemSelected;
                    _textValue.TextChanged -= textValue_TextChanged;

                    var selectedEvent = selectedAcfaEvent.Data.As<IDeviceEvent>();
                    _comboEvent.SelectedData = selectedEvent;
                    fillComboEventValues();
                    // Restores the first stored detail: it selects the parameter whose name equals
                    // the detail's key, then shows the value through setTextValue. A key with no
                    // matching parameter leaves the parameter combo as fillComboEventValues left
                    // it.
                    if (acfaCondition.Event.Details.Any())
                    {
                        var detail = acfaCondition.Event.Details.First();
                        var eventParam = selectedEvent.Parameters.FirstOrDefault(param => param.Name == detail.Key);
                        if (eventParam != null)
                        {
                            _comboEventValue.Selected = _comboEventValue.Items.AllItems()
                                .FirstOrDefault(x => x.Data is IDeviceEventParameter param && param.Name == eventParam.Name);
                            setTextValue(detail);
                        }
                    }
                    else
                        _comboEventValue.SelectedData = null;

                    _textValue.TextChanged += textValue_TextChanged;
                    _comboEvent.ItemSelected += comboEvent_ItemSelected;
                    _comboEventValue.ItemSelected += comboEventValue_ItemSelected;
                }
            }
            else if (_conditionToUpdate.Detector?.Details is IReadOnlyCollection<SpecialFilter> detectorDetails)
            {
                _additionalParameters.Populate(detectorDetails);
            }
            else if (_conditionToUpdate.Device is DeviceStateMacroCondition deviceCondition)
            {
                _editThreshold.ValueChanged -= editThreshold_ValueChanged;
                _editThreshold.Value = deviceCondition.Threshold;
                _editThreshold.ValueChanged += editThreshold_ValueChanged;
            }
            else if (_conditionToUpdate.Ptz is PtzMacroCondition ptzCondition)
            {
                _editPreset.ValueChanged -= editPreset_ValueChanged;
                _editPreset.Value = ptzCondition.Preset;
                _editPreset.ValueChanged += editPreset_ValueChanged;
            }

            UpdateValidationState();
        }

        /// <summary>
        /// Selects the type item that matches the stored entry with the selection handler detached,
        /// so no reload or rebuild starts. For detector entries it finds the camera detector with
        /// the stored source access point and uses its parent detector's type when ParentDetector
        /// is set. A null detectorType lets any detector type match.
        /// </summary>
        private async Task updateEventTypeComboBox(CancellationToken token)
        {
            _eventTypeComboBox.ItemSelected -= eventTypeComboBox_ItemSelected;

            try
            {
                string detectorType = null;

                var detector = _conditionToUpdate.Detector;
                if (detector != null)
                {
                    var cameras = await Source.EventSourceTreeBuilder.GetCameraAdaptersAsync(token).ConfigureAwait(true);
                    token.ThrowIfCancellationRequested();

                    var currentDetector = cameras.SelectMany(x => x.Camera.NblDetectors)
                        .FirstOrDefault(x => x.AccessPoint == detector.SourceAp);
                    if (currentDetector != null)
                    {
                        detectorType = currentDetector.ParentDetector.IsNullOrEmpty()
                            ? currentDetector.Type
                            : cameras.SelectMany(x => x.Camera.NblDetectors)
                                .FirstOrDefault(x => x.AccessPoint == currentDetector.ParentDetector)
                                ?.Type;
                    }
                }

                _eventTypeComboBox.Selected = _eventTypeComboBox.Items.AllItems()
                    .FirstOrDefault(x => eventTypeEqual(x.Data, _conditionToUpdate, detectorType));
            }
            finally
            {
                // Reattached in finally, so a cancelled camera lookup does not leave the combo
                // without its handler.
                _eventTypeComboBox.ItemSelected += eventTypeComboBox_ItemSelected;
            }
        }

        /// <summary>
        /// Checks the source items that match the stored entry with the check handler detached,
        /// optionally reloading the tree first. It then fixes the "device from condition" check and
        /// expands the ancestors of checked items so they are visible.
        /// </summary>
        private async Task updateEventSourceComboBox(CancellationToken token, bool reloadData = true)
        {
            _eventSourceComboBox.ItemButtonCheckedChanged -= eventSourceComboBox_ItemButtonCheckedChanged;

            try
            {
                if (reloadData)
                {
                    var eventSourceItems = await loadEventSourceItemsAsync(token).ConfigureAwait(true);
                    token.ThrowIfCancellationRequested();

                    _eventSourceComboBox.CreateItems(eventSourceItems);
                }

                // Deferred query: it is evaluated again by each enumeration below. Checking items
                // does not change its filter, so each pass yields the same items.
                var checkItems = _eventSourceComboBox.Items.AllItems()
                    .OfType<CheckTreeItem>()
                    .Where(x => x.IsCheckboxAllowed && eventSourceEqual(x.Data, _conditionToUpdate));

                // нельзя иметь пустые события, их всегда нужно раскрывать
                // также нужно добавить по крайней мере одного потомка "device from condition"
                if (_conditionToUpdate.IsGroupCondition &&
                    !_conditionToUpdate.GetObjects().Any() &&
                    _eventSourceComboBox.Items.Any())
                {
                    // A grouped entry with no stored objects gets the first top-level item
                    // checked, so it is never restored with an empty source set.
                    checkItems = new[] { _eventSourceComboBox.Items.OfType<CheckTreeItem>().First() };
                }

                checkItems.ForEach(x => x.IsChecked = true);

                _eventSourceComboBox.UpdateCheckedState(checkItems, false);

                autoSelectDeviceFromConditionItem();

                foreach (var item in checkItems.OfType<CheckTreeItem>())
                {
                    // Climbs through Parent.Parent links and expands each collapsed ancestor. The
                    // climb stops at the first ancestor that is already expanded or is not a
                    // CheckTreeItem.
                    for (ItemRepository tempItem = item; tempItem?.Parent?.Parent is CheckTreeItem parentItem && !parentItem.IsExpanded; tempItem = parentItem)
                    {
                        parentItem.Expand();
                    }
                }

                UpdateValidationState();
            }
            finally
            {
                _eventSourceComboBox.ItemButtonCheckedChanged += eventSourceComboBox_ItemButtonCheckedChanged;
            }
        }

        /// <summary>
        /// Shows a stored detail in the value box with its handler detached. A range shows only its
        /// lower bound, and any other value case leaves the text unchanged; finally reattaches the
        /// handler on that early return too.
        /// </summary>
        private void setTextValue(SpecialFilter filter)
        {
            _textValue.TextChanged -= textValue_TextChanged;
            try
            {
                switch (filter.ValueCase)
                {
                    case SpecialFilter.ValueOneofCase.RangeValue:
                        _textValue.Text = filter.RangeValue.Lower.ToString();
                        break;
                    case SpecialFilter.ValueOneofCase.StringValue:
                        _textValue.Text = filter.StringValue;
                        break;
                    case SpecialFilter.ValueOneofCase.DoubleValue:
                        _textValue.Text = filter.DoubleValue.ToString();
                        break;
                    default:
                        return;
                }
            }
            finally
            {
                _textValue.TextChanged += textValue_TextChanged;
            }
        }

        /// <summary>
        /// Decides whether a type item's data describes the stored entry. Each check pairs one kind
        /// of item with the matching typed part and compares its distinguishing fields; the first
        /// match wins. A null item or an empty entry never matches.
        /// </summary>
        private bool eventTypeEqual(object c1, CurrentCondition c2, string detectorType)
        {
            if (c1 == null || c2.IsEmpty)
                return false;
            if (c1 != c2)
            {
                var statSensorWrapper = c1 as EventSourceTreeBuilder.DetectorMacroConditionWrapper;
                // Detector items need equal state and event type, and also an equal detector type
                // when updateEventTypeComboBox resolved one.
                if (statSensorWrapper != null && c2.Detector != null &&
                    statSensorWrapper.State == c2.Detector.State &&
                    statSensorWrapper.EventType == c2.Detector.EventType
                    && (statSensorWrapper.DetectorType == detectorType || detectorType == null))
                    return true;

                var stateSensorRayWrapper = c1 as EventSourceTreeBuilder.RayMacroConditionWrapper;
                // Ray items match detector parts whose event type is "Ray", the value FillData
                // writes for ray wrappers.
                if (stateSensorRayWrapper != null && c2.Detector != null && stateSensorRayWrapper.State == c2.Detector.State && c2.Detector.EventType == "Ray")
                    return true;

                if (c1 is RelayMacroCondition stateSensorRelay && c2.Relay != null && stateSensorRelay.State == c2.Relay.State)
                    return true;

                if (c1 is WriteArchiveMacroCondition archiveWrite && c2.ArchiveWrite != null && archiveWrite.State == c2.ArchiveWrite.State)
                    return true;

                if (c1 is ArmStateCondition armState && c2.Arm != null && armState.State == c2.Arm.State)
                    return true;

                if (c1 is AlertMacroCondition alert && c2.Alert != null && alert.AlertCase == c2.Alert.AlertCase)
                    return true;

                if (c1 is DeviceStateMacroCondition deviceState && c2.Device != null &&
                    deviceState.State == c2.Device.State)
                    return true;

                if (c1 is RecognitionMacroCondition recognition && c2.Recognition != null &&
                    recognition.Type == c2.Recognition.Type && recognition.List == c2.Recognition.List)
                    return true;

                if (c1 is VolumeHealthMacroCondition volumeHealth && c2.VolumeHealth != null &&
                    volumeHealth.Health == c2.VolumeHealth.Health)
                    return true;

                if (c1 is ServerStateMacroCondition serverState && c2.ServerState != null &&
                    serverState.State == c2.ServerState.State)
                    return true;

                if (c1 is LicenseServerCondition license && c2.License != null &&
                    license.Status == c2.License.Status)
                    return true;

                if (c1 is StatisticsCondition analitics && c2.Statistics != null && analitics.Point == c2.Statistics.Point)
                    return true;

                if (c1 is TimeZoneMacroCondition timezone && c2.Timezone != null &&
                    timezone.BoundaryCase == c2.Timezone.BoundaryCase)
                    return true;

                // Text items have no distinguishing field, so any text item matches any text
                // entry.
                if (c1 is TextEventCondition && c2.Text != null)
                    return true;

                // Matches on the stored internal device type. When that is empty it falls back to
                // the device type looked up for the stored object.
                if (c1 is EventSourceTreeBuilder.AcfaMacroConditionWrapper acfa && c2.Acfa != null &&
                    (acfa.DeviceType == c2.Acfa.Event.InternalType ||
                     (c2.Acfa.Event.InternalType.IsNullOrEmpty() &&
                      acfa.DeviceType == getAcfaDeviceType(c2.Acfa.Object))))
                    return true;

                if (c1 is PtzMacroCondition ptzState && c2.Ptz != null &&
                    ptzState.Reason == c2.Ptz.Reason)
                    return true;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Looks up the device type of an ACFA component by name without waiting. If the component
        /// load has not completed yet, the lookup gives an empty string, so the fallback in
        /// eventTypeEqual matches only once the components are loaded.
        /// </summary>
        private string getAcfaDeviceType(string accessPoint)
        {
            if (accessPoint.IsNullOrEmpty())
                return string.Empty;

            var treeBuilder = Source?.EventSourceTreeBuilder;
            if (treeBuilder == null)
                return string.Empty;

            var task = treeBuilder.GetAcfaComponentsAsync(CancellationToken.None);
            if (!task.IsCompleted)
                return string.Empty;

            var acfaAdapter = task.Result.FirstOrDefault(x => x.Name == accessPoint);
            if (acfaAdapter == null)
                return string.Empty;
            return acfaAdapter.DeviceType.Name;
        }

        /// <summary>
        /// Decides whether a source item's data belongs to the stored entry by testing its key
        /// against the stored objects. Archive write, arm, alert and device-state sources carry
        /// plain strings as data; the other kinds carry typed conditions.
        /// </summary>
        private bool eventSourceEqual(object c1, CurrentCondition c2)
        {
            if (c1 == null || c2.IsEmpty)
                return false;

            var arrayObject = c2.GetObjects();
            // Reverses FillData's "@item" suffix for non-grouped disk usage entries: a single
            // stored key "s1@D" is compared as "s1".
            if (c2.Statistics != null && c2.Statistics.Point == "disk_space_usage" && arrayObject.Length == 1)
                arrayObject[0] = arrayObject[0].Split('@').First();

            if (c1 != c2)
            {
                if (c2.Detector != null &&
                    c1 is DetectorMacroCondition aiCondition &&
                    aiCondition.EventType == c2.Detector.EventType && aiCondition.SourceAp.In(arrayObject))
                    return true;

                if (c2.Relay != null &&
                    c1 is RelayMacroCondition stateSensorRelay && stateSensorRelay.Relay.In(arrayObject))
                    return true;

                if (c2.ArchiveWrite != null &&
                    c1 is string archiveWrite && archiveWrite.In(arrayObject))
                    return true;

                if (c2.Arm != null &&
                    c1 is string armState && armState.In(arrayObject))
                    return true;

                if (c2.Alert != null &&
                    c1 is string alert && alert.In(arrayObject))
                    return true;

                if (c2.Device != null &&
                    c1 is string deviceState && deviceState.In(arrayObject))
                    return true;

                if (c2.Recognition != null &&
                    c1 is RecognitionMacroCondition recognition && recognition.Camera.In(arrayObject))
                    return true;

                if (c2.VolumeHealth != null &&
                    c1 is VolumeHealthMacroCondition volumeHealth && volumeHealth.Storage.In(arrayObject))
                    return true;

                if (c2.ServerState != null &&
                    c1 is ServerStateMacroCondition serverState && serverState.Subject.In(arrayObject))
                    return true;

                if (c2.License != null &&
                    c1 is LicenseServerCondition license && license.Node.In(arrayObject))
                    return true;

                if (c2.Statistics != null &&
                    c1 is StatisticsCondition analytics && analytics.Item.In(arrayObject))
                    return true;

                if (c2.Timezone != null &&
                    c1 is TimeZoneMacroCondition timezone && timezone.TimezoneId.In(arrayObject))
                    return true;

                if (c2.Text != null &&
                    c1 is TextEventCondition filterCondition && filterCondition.Source.In(arrayObject))
                    return true;

                if (c2.Acfa != null &&
                    c1 is AcfaMacroCondition acfaCondition && acfaCondition.Object.In(arrayObject))
                    return true;

                if (c2.Ptz != null &&
                    c1 is PtzMacroCondition ptzState && ptzState.Camera.In(arrayObject))
                    return true;

                return false;
            }

            return true;
        }

        protected override bool IsThisValid
        {
            // Combines every check; the text filter is tested both on its own and inside the main
            // parameters check.
            get { return isEventTypeValid() && isEventSourceValid() &&
                         isTextFilterValid() && isMainParametersValid() && isAdditionalParametersValid(); }
        }

        protected override void UpdateValidationState()
        {
            // Only three icons exist: text filter failures show through the main parameters icon,
            // because isMainParametersValid tests the filter first.
            _eventTypeValidationIcon.IsVisible = !isEventTypeValid();
            _eventSourceValidationIcon.IsVisible = !isEventSourceValid();
            _mainParametersValidationIcon.IsVisible = !isMainParametersValid();
            base.UpdateValidationState();
        }

        protected override void OnEnabledChanged()
        {
            // Disabled combos count as valid, so the icons must be recomputed when the enabled
            // state changes.
            UpdateValidationState();
            base.OnEnabledChanged();
        }

        private bool isEventTypeValid()
        {
            // A disabled combo is valid whatever its selection.
            return !_eventTypeComboBox.IsEnabled || _eventTypeComboBox.Selected != null;
        }

        private bool isEventSourceValid()
        {
            // A disabled source combo is valid; otherwise at least one checked item must carry
            // data.
            return !_eventSourceComboBox.IsEnabled || _eventSourceComboBox.GetCheckedItemsData(true).Any();
        }

        private bool isTextFilterValid()
        {
            return !_textFilter.IsVisible || !_textFilter.Text.IsNullOrEmpty();
        }

        /// <summary>
        /// Checks whichever parameter row is visible: the text filter first, then the statistics
        /// row, then a plain value box. In the statistics row the text must parse as int, so "12.5"
        /// is invalid, and the max must exceed the min: value 80 with min 20 passes, while 20 with
        /// 80 fails.
        /// </summary>
        private bool isMainParametersValid()
        {
            if (_textFilter.IsVisible)
                return !_textFilter.Text.IsNullOrEmpty();

            if (_comboTrend.IsVisible)
            {
                return (!_textItem.IsVisible || !_textItem.Text.IsNullOrEmpty()) &&
                       (!_textValue.IsVisible || int.TryParse(_textValue.Text, out int _)) &&
                       (!_textDelta.IsVisible || int.TryParse(_textDelta.Text, out int delta) && int.TryParse(_textValue.Text, out int value) && (value - delta) > 0);
            }

            return !_textValue.IsVisible || !_textValue.Text.IsNullOrEmpty();
        }

        private bool isAdditionalParametersValid()
        {
            return true;
        }

        /// <summary>
        /// Decides whether FillData wraps the typed part in a group. Two or more checked sources
        /// always need one. With exactly one source, a listed kind whose key is empty or parses as
        /// a Guid needs none, and so does a time zone with an empty id. Any other single source
        /// needs one. With no checks, the listed types need none and all other types do.
        /// </summary>
        private bool needGroupCondition(object[] checkedEventSources)
        {
            // Key test for the single-source case: an empty string or any text that parses as a
            // Guid.
            bool emptyOrGuid(string s) => s == string.Empty || Guid.TryParse(s, out var _);

            if (checkedEventSources.Length > 1)
                return true;
            if (checkedEventSources.Length == 1)
            {
                var eventSource = checkedEventSources.First();

                if (eventSource is AcfaMacroCondition acfa && emptyOrGuid(acfa.Object))
                    return false;

                if (eventSource is TextEventCondition textEvent && emptyOrGuid(textEvent.Source))
                    return false;

                if (eventSource is VolumeHealthMacroCondition volume && emptyOrGuid(volume.Storage))
                    return false;

                if (eventSource is LicenseServerCondition license && emptyOrGuid(license.Node))
                    return false;

                if (eventSource is ServerStateMacroCondition server && emptyOrGuid(server.Subject))
                    return false;

                if (eventSource is TimeZoneMacroCondition timeZone && timeZone.TimezoneId == string.Empty)
                    return false;

                if (eventSource is StatisticsCondition stats && stats.Point != "archive_channel_starving" && emptyOrGuid(stats.Item))
                    return false;

                return true;
            }

            var eventType = _eventTypeComboBox.SelectedData;
            if (eventType is EventSourceTreeBuilder.AcfaMacroConditionWrapper ||
                eventType is TextEventCondition ||
                eventType is VolumeHealthMacroCondition ||
                eventType is LicenseServerCondition ||
                eventType is ServerStateMacroCondition ||
                eventType is TimeZoneMacroCondition ||
                (eventType is StatisticsCondition ev && ev.Point != "archive_channel_starving"))
            {
                return false;
            }

            return true;
        }

        protected override void FillData()
        {
            // A fresh entry replaces the old one, so anything not set below is dropped. The group
            // is assigned before the switch so CurrentCondition's setters write the typed part
            // into it.
            conditions[SameTypeIndex] = new MacroCondition();
            var checkedEventSources = _eventSourceComboBox.GetCheckedItemsData(true).ToArray();
            
            if (needGroupCondition(checkedEventSources))
                conditions[SameTypeIndex].Group = new GroupCondition();
            // Builds the typed part from the selected type item plus the current control values.
            // The source keys come from the checked items of the matching data kind; items of
            // other kinds are skipped.
            switch (_eventTypeComboBox.SelectedData)
            {
                case EventSourceTreeBuilder.AcfaMacroConditionWrapper acfaCondition:
                    _conditionToUpdate.Acfa = new AcfaMacroCondition { Event = new AcfaMacroCondition.Types.Event { InternalType = acfaCondition.DeviceType } };
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<AcfaMacroCondition>().Select(x => x.Object));
                    var acfaEvent = _comboEvent.SelectedData as IDeviceEvent;
                    if (acfaEvent != null)
                    {
                        _conditionToUpdate.Acfa.Event.Id = acfaEvent.Name;
                        _conditionToUpdate.Acfa.Event.Details.Clear();

                        var param = _comboEventValue.SelectedData as IDeviceEventParameter;
                        if (param != null)
                        {
                            // Rebuilding also makes the value widgets visible whenever a parameter
                            // is selected.
                            _labelValue.IsVisible = _textValue.IsVisible = true;
                            var special = new SpecialFilter { Key = param.Name };
                            var strValue = _textValue.Text.Trim();
                            // String parameters keep the trimmed text as is. Other types store a
                            // double only when the text parses, so a detail with just a key is
                            // possible.
                            if (param.Type == typeof(string))
                                special.StringValue = strValue;
                            else if (double.TryParse(strValue, out double value))
                                special.DoubleValue = value;
                            _conditionToUpdate.Acfa.Event.Details.Add(special);
                        }
                    }
                    break;

                case EventSourceTreeBuilder.DetectorMacroConditionWrapper aiCondition:
                    _conditionToUpdate.Detector = new DetectorMacroCondition { EventType = aiCondition.EventType, State = aiCondition.State };
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<DetectorMacroCondition>().Select(x => x.SourceAp));
                    _conditionToUpdate.Detector.Details.AddRange(_additionalParameters.GetData());
                    break;

                case EventSourceTreeBuilder.RayMacroConditionWrapper stateSensorRayCondition:
                    _conditionToUpdate.Detector = new DetectorMacroCondition { EventType = "Ray", State = stateSensorRayCondition.State };
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<DetectorMacroCondition>().Select(x => x.SourceAp));
                    _conditionToUpdate.Detector.Details.AddRange(_additionalParameters.GetData());
                    break;

                case TimeZoneMacroCondition timeZoneCondition:
                    _conditionToUpdate.Timezone = new TimeZoneMacroCondition { BoundaryCase = timeZoneCondition.BoundaryCase };
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<TimeZoneMacroCondition>().Select(x => x.TimezoneId));
                    break;

                case AlertMacroCondition alertCondition:
                    _conditionToUpdate.Alert = new AlertMacroCondition { AlertCase = alertCondition.AlertCase };
                    // These kinds use plain string data in the source tree, so the strings are
                    // stored directly.
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<string>());
                    break;

                case DeviceStateMacroCondition deviceCondition:
                    _conditionToUpdate.Device = new DeviceStateMacroCondition
                    {
                        State = deviceCondition.State,
                        Threshold = _editThreshold.Value,
                    };
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<string>());
                    break;

                case WriteArchiveMacroCondition archiveWriteCondition:
                    _conditionToUpdate.ArchiveWrite = new WriteArchiveMacroCondition { State = archiveWriteCondition.State };
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<string>());
                    break;

                case RelayMacroCondition relayCondition:
                    _conditionToUpdate.Relay = new RelayMacroCondition { State = relayCondition.State };
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<RelayMacroCondition>().Select(x => x.Relay));
                    break;

                case VolumeHealthMacroCondition volumeHealthCondition:
                    _conditionToUpdate.VolumeHealth = new VolumeHealthMacroCondition { Health = volumeHealthCondition.Health };
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<VolumeHealthMacroCondition>().Select(x => x.Storage));
                    break;

                case ServerStateMacroCondition serverCondition:
                    _conditionToUpdate.ServerState = new ServerStateMacroCondition { State = serverCondition.State };
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<ServerStateMacroCondition>().Select(x => x.Subject));
                    break;

                case LicenseServerCondition license:
                    _conditionToUpdate.License = new LicenseServerCondition { Status = license.Status };
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<LicenseServerCondition>().Select(x => x.Node));
                    break;

                case TextEventCondition filter:
                    _conditionToUpdate.Text = new TextEventCondition { Text = _textFilter.Text };
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<TextEventCondition>().Select(x => x.Source));
                    break;

                case ArmStateCondition armCondition:
                    _conditionToUpdate.Arm = new ArmStateCondition { State = armCondition.State };
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<string>());
                    break;

                case PtzMacroCondition ptzState:
                    _conditionToUpdate.Ptz = new PtzMacroCondition { Reason = ptzState.Reason, Preset = _editPreset.Value };
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<PtzMacroCondition>().Select(x => x.Camera));
                    break;

                case RecognitionMacroCondition recognition:
                    _conditionToUpdate.Recognition = new RecognitionMacroCondition
                    {
                        List = recognition.List,
                        Type = recognition.Type,
                        Presence = _radio1.IsChecked
                    };
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<RecognitionMacroCondition>().Select(x => x.Camera));
                    if (recognition.Type == RecognitionMacroCondition.Types.DetectionType.Attribute)
                        _conditionToUpdate.Recognition.Details.AddRange(_additionalParameters.GetData());
                    break;

                case StatisticsCondition statisticsCondition:
                    // This point stores the radio state as Value 1 or 0 with no delta. Other
                    // points take their trend, value and bounds from the text boxes.
                    if (statisticsCondition.Point == "archive_channel_starving")
                    {
                        _conditionToUpdate.Statistics = new StatisticsCondition
                        {
                            Point = statisticsCondition.Point,
                            Trend = statisticsCondition.Trend,
                            Value = !_radio1.IsChecked ? 1 : 0,
                            Delta = 0
                        };
                    }
                    else
                    {
                        _conditionToUpdate.Statistics = new StatisticsCondition
                        {
                            Point = statisticsCondition.Point,
                            Trend = (StatisticsCondition.Types.Trend)(_comboTrend.SelectedData ?? StatisticsCondition.Types.Trend.EtNone),
                            Value = double.TryParse(_textValue.Text.Trim(), out var value) ? value : 0,
                            Delta = double.TryParse(_textDelta.Text, out var delta) ? value - delta : 0,
                            Item = statisticsCondition.Point == "disk_space_usage" && _conditionToUpdate.IsGroupCondition ? _textItem.Text : string.Empty
                        };
                    }
                    // For non-grouped disk usage entries the item text is appended to each key:
                    // source "s1" with item "D" is stored as "s1@D".
                    _conditionToUpdate.SetObjects(checkedEventSources.OfType<StatisticsCondition>().Select(x => x.Item + (statisticsCondition.Point == "disk_space_usage" && !_conditionToUpdate.IsGroupCondition ? "@" + _textItem.Text : string.Empty)));
                    break;
            }
        }

        private Task<IEnumerable<IItem>> loadEventTypeItemsAsync(CancellationToken token)
        {
            // Without a source or tree builder the type tree is empty.
            if (Source?.EventSourceTreeBuilder == null)
                return Task.FromResult(Enumerable.Empty<IItem>());

            return Source.EventSourceTreeBuilder.LoadEventTypeItemsAsync(Source.Macro, AddEndingCondition, token);
        }

        private Task<IEnumerable<IItem>> loadEventSourceItemsAsync(CancellationToken token)
        {
            if (Source?.EventSourceTreeBuilder == null)
                return Task.FromResult(Enumerable.Empty<IItem>());

            var treeItem = _eventTypeComboBox.SelectedData;
            // The "device from condition" item is offered only when enabled and the macro is not
            // continuous, or when this view is nested in a positive or negative property view.
            var addDeviceFromCondition = AddDeviceFromCondition && (Source.Macro?.Type != GuiMacro.MacroType.CONTINUOUS || IfFoldedIntoWaitRuleView());
            return Source.EventSourceTreeBuilder.LoadEventSourceItemsAsync(treeItem, AddEndingCondition, addDeviceFromCondition, token);
        }

        /// <summary>
        /// Walks up the ParentView chain and returns true at the first PositivePropertyView or
        /// NegativePropertyView; it returns false when the chain ends.
        /// </summary>
        private bool IfFoldedIntoWaitRuleView()
        {
            for (ViewWithProperties element = ParentView; element != null; element = element.ParentView)
            {
                if (element.GetType().In(typeof(PositivePropertyView), typeof(NegativePropertyView)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// An editable list of filter rows. Each row holds seven widgets in a fixed order: key
        /// label, key box, value label, value box, max label, max box and remove button. GetData
        /// relies on that order, reading indices 1, 3 and 5. The widgets live in the owner's
        /// Controls and are positioned in this block's own layout, which the owner places in its
        /// grid, with an add button under the last row.
        /// </summary>
        private class AdditionalParameters
        {
            private readonly IGraphicControlCollection _parentControlCollection;
            private readonly TableLayout _Layout = new TableLayout();
            private readonly List<UniversalWidget[]> _widgets = new List<UniversalWidget[]>();
            private readonly Button _addButton = new Button("Button.Color.grayBTN", stretch: false);

            public AdditionalParameters(IGraphicControlCollection parentControlCollection)
            {
                Guard.ArgumentNotNull(parentControlCollection, nameof(parentControlCollection));

                _parentControlCollection = parentControlCollection;

                initAddButton();
            }

            public event EventHandler DataChanged;

            public TableLayout Layout
            {
                get { return _Layout; }
            }

            /// <summary>
            /// Converts each row into a filter, skipping rows that createSpecialFilter rejects, so
            /// incomplete rows are left out of the result.
            /// </summary>
            public List<SpecialFilter> GetData()
            {
                var filters = new List<SpecialFilter>();
                foreach (var widgetRow in _widgets)
                {
                    if (widgetRow[1] is TextBox keyTextBox && keyTextBox.Text is string key &&
                        widgetRow[3] is TextBox valueTextBox1 && valueTextBox1.Text is string value1 &&
                        widgetRow[5] is TextBox valueTextBox2 && valueTextBox2.Text is string value2)
                    {
                        var filter = createSpecialFilter(key, value1, value2);
                        if (filter != null)
                            filters.Add(filter);
                    }
                }
                return filters;
            }

            /// <summary>
            /// Replaces the rows with one row for each filter. A null collection leaves only the
            /// add button.
            /// </summary>
            public void Populate(IReadOnlyCollection<SpecialFilter> filters)
            {
                if (_widgets.Any())
                    Clear();

                filters?.ForEach(addRow);

                refreshLayout();
            }

            /// <summary>
            /// Hides the add button and removes every row's widgets from the owner. The add button
            /// stays in the owner's Controls, hidden.
            /// </summary>
            public void Clear()
            {
                _addButton.IsVisible = false;
                _Layout.Clear();
                _widgets.ForEach(x => x.ForEach(y => _parentControlCollection.Remove(y)));
                _widgets.Clear();
            }

            private void addRow(SpecialFilter data = null)
            {
                var keyLabel = new Label { Text = LocalizableResources.StringResources.MacroRulesView_ItemRuleView };
                var keyTextBox = new TextBox(true, true);
                var valueLabel1 = new Label { Text = LocalizableResources.StringResources.MacroRulesView_Value };
                var valueTextBox1 = new TextBox(true, true);
                var valueLabel2 = new Label { Text = LocalizableResources.StringResources.MacroRulesView_MaxValueRuleView };
                var valueTextBox2 = new TextBox(true, true);
                // A string or double value fills the value box. Any other value case is read as a
                // range and fills both boxes.
                if (data != null)
                {
                    keyTextBox.Text = data.Key;
                    if (data.ValueCase == SpecialFilter.ValueOneofCase.StringValue)
                    {
                        valueTextBox1.Text = data.StringValue;
                    }
                    else if (data.ValueCase == SpecialFilter.ValueOneofCase.DoubleValue)
                    {
                        valueTextBox1.Text = data.DoubleValue.ToString();
                    }
                    else
                    {
                        valueTextBox1.Text = data.RangeValue.Lower.ToString();
                        valueTextBox2.Text = data.RangeValue.Upper.ToString();
                    }
                }

                // Handlers are attached after the initial text, so populating rows does not raise
                // DataChanged.
                keyTextBox.TextChanged += text_Changed;
                valueTextBox1.TextChanged += text_Changed;
                valueTextBox2.TextChanged += text_Changed;

                var removeButton = new Button("SpinControl.Minus", stretch: false);
                removeButton.Click += removeButton_Click;

                var widgetRow = new UniversalWidget[]
                {
                    keyLabel, keyTextBox, valueLabel1, valueTextBox1, valueLabel2, valueTextBox2, removeButton
                };

                _widgets.Add(widgetRow);
                widgetRow.ForEach(x => _parentControlCollection.Add(x));
            }

            /// <summary>
            /// Removes one row's widgets from the list and from the owner, leaving the layout for
            /// refreshLayout.
            /// </summary>
            private void removeRow(UniversalWidget[] rowItems)
            {
                if (rowItems == null)
                    return;

                _widgets.Remove(rowItems);

                rowItems.ForEach(x => _parentControlCollection.Remove(x));
            }

            /// <summary>
            /// Rebuilds the grid from the row list: row i, column j holds widget j of row i. The
            /// add button goes below the last row and spans all columns, or one column when there
            /// are no rows. With two rows it sits in row 2, spanning seven columns.
            /// </summary>
            private void refreshLayout()
            {
                _Layout.Clear();
                for (int row = 0; row < _widgets.Count; row++)
                {
                    var widgetRow = _widgets[row];
                    for (int col = 0; col < widgetRow.Length; col++)
                    {
                        _Layout.Add(widgetRow[col], col, row);
                    }
                }
                
                int colomns = _Layout.Columns;
                
                _addButton.IsVisible = true;
                _Layout.Add(_addButton, 0, _Layout.Rows, colomns > 0 ? colomns : 1, 1);
            }

            private void initAddButton()
            {
                _addButton.SetBackgroundImage(string.Empty, false);
                _addButton.SetIcon("Rules.AddItemMidi", Alignment.CENTER);
                _addButton.SetText(LocalizableResources.StringResources.MacroRulesView_AddParameter, 0, Alignment.CENTER, Styles.Fonts.LABEL_TEXT, new Padding(3, 3, 0, 0));
                _addButton.Click += addButton_Click;
                _addButton.IsVisible = false;
                _parentControlCollection.Add(_addButton);
            }

            private void addButton_Click(object sender, EventArgs e)
            {
                addRow();
                refreshLayout();
            }

            private void removeButton_Click(object sender, EventArgs e)
            {
                if (!(sender is Button button))
                    return;

                // Finds the row that owns the clicked button.
                var widgetRow = _widgets.FirstOrDefault(x => button.In(x));
                if (widgetRow == null)
                    return;

                removeRow(widgetRow);

                // Only a row with a key raises DataChanged, since a row without a key never
                // produced a filter.
                if (widgetRow[1] is TextBox keyTextBox && !keyTextBox.Text.IsNullOrEmpty())
                    onDataChanged();

                refreshLayout();
            }

            private void text_Changed(object sender, EventArgs e)
            {
                onDataChanged();
            }

            private void onDataChanged()
            {
                CallHelper.Call(DataChanged, this);
            }

            /// <summary>
            /// Chooses the filter kind from the texts. No filter is made when the key is empty or
            /// both values are empty. A parseable max gives a range whose min falls back to 0:
            /// ("v","10","50") gives 10..50 and ("v","","50") gives 0..50. Otherwise a numeric
            /// value gives a double, so ("v","5","") gives 5, and anything else gives a string, so
            /// ("v","red","") gives "red".
            /// </summary>
            private SpecialFilter createSpecialFilter(string key, string value1, string value2)
            {
                if (key.IsNullOrEmpty() || value1.IsNullOrEmpty() && value2.IsNullOrEmpty())
                    return null;
                if (double.TryParse(value2, out double valueMax))
                {
                    double.TryParse(value1, out double valueMin);
                    var special = new SpecialFilter.Types.Range { Lower = valueMin, Upper = valueMax };
                    return new SpecialFilter { Key = key, RangeValue = special };
                }

                if (double.TryParse(value1, out double value))
                    return new SpecialFilter { Key = key, DoubleValue = value };

                return new SpecialFilter { Key = key, StringValue = value1 };
            }
        }

        /// <summary>
        /// Lays out the parameter row for the selected type after clearing the previous layout.
        /// With rebind true, the ACFA event list is fetched for the wrapper's access point. Any
        /// exception, cancellation included, is logged and not rethrown, so callers check their
        /// token afterwards.
        /// </summary>
        private async Task updateParametersAsync(bool rebind, CancellationToken token)
        {
            var eventType = _eventTypeComboBox.SelectedData;
            try
            {
                hideAdditionalControls();
                int colStart = startDataFieldColumn;
                int row = mainParamsRow;

                switch (eventType)
                {
                    case StatisticsCondition _:
                        updateStatisticsParamsVisibility();
                        break;

                    case RecognitionMacroCondition recognition:
                        _radio1.Text = LocalizableResources.StringResources.Global_Presence;
                        _radio2.Text = LocalizableResources.StringResources.Global_Absence;
                        _layout.Add(_radio1, colStart++, row);
                        _layout.Add(_radio2, colStart++, row);
                        // The radios are placed in the layout either way but stay hidden for a
                        // list equal to EmptyId.
                        _radio2.IsVisible = _radio1.IsVisible = recognition.List != EmptyId;
                        if (recognition.Type == RecognitionMacroCondition.Types.DetectionType.Attribute)
                        {
                            _additionalParameters.Populate(_conditionToUpdate.Recognition?.Details);
                            // Attribute filter rows go in the row below, spanning eight columns
                            // from column 3.
                            _layout.Add(_additionalParameters.Layout, colStart, row + 1, 8, 1);
                        }

                        break;

                    case TextEventCondition _:
                        _layout.Add(_mainParametersValidationIcon, 0, row);
                        _layout.Add(_labelFilter, colStart++, row);
                        _layout.Add(_textFilter, colStart++, row, 3, 1);
                        _textFilter.IsVisible = _labelFilter.IsVisible = true;
                        break;

                    // Columns: icon 0, event label 1, event combo 2–3, parameter label 4,
                    // parameter combo 5–6, value label 7, value box 8.
                    case EventSourceTreeBuilder.AcfaMacroConditionWrapper _:
                        _layout.Add(_mainParametersValidationIcon, 0, row);
                        _layout.Add(_labelEvent, colStart++, row);
                        _layout.Add(_comboEvent, colStart++, row, 2, 1);
                        colStart++;
                        _layout.Add(_labelItem, colStart++, row);
                        _layout.Add(_comboEventValue, colStart++, row, 2, 1);
                        colStart++;
                        _layout.Add(_labelValue, colStart++, row);
                        _layout.Add(_textValue, colStart++, row);
                        if (rebind)
                        {
                            _comboEvent.SelectedData = null;
                            await fillComboAcfaEventsAsync((eventType as EventSourceTreeBuilder.AcfaMacroConditionWrapper).AccessPoint, token).ConfigureAwait(false);
                            token.ThrowIfCancellationRequested();
                        }
                        // Visibility is recomputed here so it fits both freshly loaded events and
                        // events that setSelectedDataAsync already filled.
                        _labelEvent.IsVisible = _comboEvent.IsVisible = _comboEvent.Items.Any();
                        _labelItem.IsVisible = _comboEventValue.IsVisible = _comboEventValue.Items.Any(item => item.Data != null);
                        _labelValue.IsVisible = _textValue.IsVisible = _comboEventValue.SelectedData != null;
                        break;

                    case EventSourceTreeBuilder.DetectorMacroConditionWrapper _:
                        _additionalParameters.Populate(_conditionToUpdate.Detector?.Details);
                        _layout.Add(_additionalParameters.Layout, colStart++, row, 8, 1);
                        break;

                    case DeviceStateMacroCondition _:
                        _layout.Add(_labelThreshold, colStart++, row);
                        _layout.Add(_editThreshold, colStart++, row);
                        _labelThreshold.IsVisible = _editThreshold.IsVisible = true;
                        break;

                    case PtzMacroCondition _:
                        _layout.Add(_labelPreset, colStart++, row);
                        _layout.Add(_editPreset, colStart++, row);
                        _labelPreset.IsVisible = _editPreset.IsVisible = true;
                        break;
                }

                UpdateValidationState();
                InvalidateLayout();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "updateTextFilterAsync");
            }
        }
    }
}
