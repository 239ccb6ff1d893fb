/*
 * Lets the user pick a device action from a combo box and edit that action's parameters, then
 * reads them back as operation parameters. Choosing an action rebuilds one label-and-editor row
 * per parameter below the action row, and clearProperties removes those rows again. FillOperations
 * supplies the actions, FillParameters restores a stored action with its values, and GetParameters
 * reads the editors out. Edits set IsModified through checkAndModify, and a one-shot _skipModify
 * flag can suppress that for values set from code.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using Norvivio.Bl.Logic;
using DRAREREX.Framework.Utility;
using DeviceOperationParameter = Norvivio.Bl.Logic.AcfaPerformAction.Types.Parameter;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class AcfaActionPropertyView : BaseRulePropertyView
    {
        /// <summary>
        /// The action label is LABEL_SIZE wide and is widened to PARAM_LABEL_SIZE while parameter
        /// rows exist, so column 0 lines up with their labels.
        /// </summary>
        private const int LABEL_SIZE = 100;
        private const int PARAM_LABEL_SIZE = 250;
        private const int EDITOR_SIZE = 200;

        readonly Label _actionLabel;
        readonly Dictionary<string, Tuple<Label, UniversalWidget>> _propertiesList = new Dictionary<string, Tuple<Label, UniversalWidget>>();
        readonly ComboBox _comboNodeActions = new ComboBox();
        readonly TableLayout _layout = new TableLayout();
        /// <summary>
        /// One-shot flag: checkAndModify clears it on the first change it sees instead of setting
        /// IsModified, so it must be set again before each value assigned from code.
        /// </summary>
        bool _skipModify;
        readonly UniversalWidget _validationIcon = createValidationIcon();
        bool _emptyValueAllowed = true;

        public AcfaActionPropertyView()
        {
            _actionLabel = new Label
            {
                AutoSize = false,
                MinimumSize = new Size(LABEL_SIZE, 0),
                Padding = LABEL_PADDING,
                Text = StringResources.Rules_Acfa_Action
            };
            _comboNodeActions.ItemSelected += onNodeActionsItemSelected;

            _layout.Padding = LAYOUT_PADDING;
            _layout.Add(_actionLabel, 0, 0, Alignment.LEFT);
            _layout.Add(_validationIcon, 1, 0);
            // Row 0 holds the label, the validation icon and the combo spanning columns 2 and 3;
            // parameter rows go at 1 + index.
            _layout.Add(_comboNodeActions, 2, 0, 2, 1);
            Layout = _layout;
            AutoSize = true;
        }

        public bool IsEmptyValueAllowed
        {
            get => _emptyValueAllowed;
            set
            {
                _emptyValueAllowed = value;
                UpdateValidationState();
            }
        }

        /// <summary>
        /// Always valid while empty values are allowed, which is the default; otherwise the
        /// selection needs non-null data, which the blank item from FillOperations lacks.
        /// </summary>
        protected override bool IsThisValid => IsEmptyValueAllowed || _comboNodeActions.SelectedData != null;

        static UniversalWidget createValidationIcon()
        {
            var icon = new UniversalWidget
            {
                BackgroundImage = new WidgetResourceImage("Rules.Error", false, false)
            };
            icon.FixedSize = icon.BackgroundImage.MinSize;
            return icon;
        }

        protected override void UpdateValidationState()
        {
            _validationIcon.IsVisible = !IsThisValid;
            base.UpdateValidationState();
        }

        public DeviceOperationParameter[] GetParameters()
        {
            // With no action selected the result is empty even if editor rows remain; otherwise
            // each row gives one parameter, or null for an editor of another type.
            if (_propertiesList == null || _comboNodeActions.SelectedData == null)
            {
                return Array.Empty<DeviceOperationParameter>();
            }

            return _propertiesList.Select(toParameter).ToArray();
        }

        public IDeviceOperation SelectedAction => _comboNodeActions.SelectedData as IDeviceOperation;

        /// <summary>
        /// Matches the operation's Name, not its DisplayName, and gives null when no item matches.
        /// </summary>
        public IDeviceOperation GetActionById(string id) =>
            _comboNodeActions.Items.FirstOrDefault(i => i.Data is IDeviceOperation o && o.Name == id)?.Data as
                IDeviceOperation;

        public void ResetSelection()
        {
            _comboNodeActions.SelectedData = null;
            UpdateValidationState();
        }
        
        /// <summary>
        /// Restores an action and its values without marking the view modified. Values are applied
        /// only when the parameter count equals the number of editor rows, and they are matched by
        /// Id to row keys, so three editors and two stored parameters fill nothing.
        /// </summary>
        public void FillParameters(IDeviceOperation operation, DeviceOperationParameter[] parameters)
        {
            if (operation is null)
            {
                return;
            }

            try
            {
                // Set before selecting so that the modification check raised while the new
                // action's rows are built is swallowed; an early return still reaches finally.
                _skipModify = true;
                _comboNodeActions.SelectedData = operation;

                if (parameters.IsNullOrEmpty() || _propertiesList.Count != parameters.Count())
                {
                    return;
                }

                _propertiesList.ForEach(p =>
                {
                    var dop = parameters.FirstOrDefault(obj => obj.Id == p.Key);
                    if (dop is null)
                    {
                        return;
                    }

                    // Re-armed for each row because the editor's change handler consumes it.
                    _skipModify = true;

                    switch (dop.ValueCase)
                    {
                        case DeviceOperationParameter.ValueOneofCase.StringValue:
                            switch (p.Value.Item2)
                            {
                                case ComboBox comboBox:
                                    comboBox.SelectedData = dop.StringValue;
                                    break;
                                case TextBox tb:
                                    tb.Text = dop.StringValue;
                                    break;
                            }
                            break;

                        case DeviceOperationParameter.ValueOneofCase.DoubleValue:
                            if (p.Value.Item2 is SpinEdit spinEdit)
                            {
                                // The cast drops the fraction, so a stored 2.7 shows as 2; a value
                                // of the wrong kind for the editor is ignored.
                                spinEdit.Value = (int) dop.DoubleValue;
                            }

                            break;
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, nameof(FillParameters));
            }
            finally
            {
                _skipModify = false;
            }
        }

        public void FillOperations(IEnumerable<IDeviceOperation> nodeOperations)
        {
            _comboNodeActions.Text = string.Empty;
            clearProperties();

            var deviceOperationList = nodeOperations.Select(o => new ItemDescription(o.DisplayName, o, "")).ToList();
            if (!deviceOperationList.Any())
            {
                // With no operations, one blank item with null data is added so the combo is not
                // empty; choosing it selects no action.
                deviceOperationList.Add(new ItemDescription(null, null, "") {Text = string.Empty, Data = null});
            }
            _comboNodeActions.CreateItems(deviceOperationList);
        }

        /// <summary>
        /// Only a selection carrying an IDeviceOperation rebuilds the rows; any other selection
        /// leaves them and just refreshes validation.
        /// </summary>
        private void onNodeActionsItemSelected(object sender, EventArgs e)
        {
            var deviceOperation = _comboNodeActions.SelectedData as IDeviceOperation;
            if (!(deviceOperation is null))
            {
                clearProperties();

                deviceOperation.Parameters.ForEach((parameter, index) =>
                {
                    var label = new Label
                    {
                        Text = parameter.DisplayName.IsNullOrEmpty()
                            ? parameter.Name
                            : parameter.DisplayName,
                        Padding = LABEL_PADDING,
                        MinimumSize = new Size(PARAM_LABEL_SIZE, 0)
                    };

                    // The casts assume CreateEditor returns a ComboBox for an enum constraint,
                    // else a SpinEdit for an int type or a range constraint, else a TextBox;
                    // clearProperties unsubscribes by the same types.
                    var(editor, _) = DeviceNodeExtensions.CreateEditor(parameter, EDITOR_SIZE);
                    if (parameter.EnumConstraint != null)
                    {
                        ((ComboBox) editor).ItemSelected += onValueChanged;
                    }
                    else if (parameter.Type == typeof(int) || parameter.RangeConstraint != null)
                    {
                        ((SpinEdit) editor).ValueChanged += onValueChanged;
                    }
                    else
                    {
                        ((TextBox) editor).TextChanged += onValueChanged;
                    }

                    // Dictionary.Add throws if two parameters share a Name.
                    _propertiesList.Add(parameter.Name, new Tuple<Label, UniversalWidget>(label, editor));
                    _layout.Add(label, 0, 1 + index, Alignment.LEFT);
                    _layout.Add(editor, 2, 1 + index);
                    Controls.Add(label);
                    Controls.Add(editor);
                });

                if (deviceOperation.Parameters.Any())
                {
                    _actionLabel.MinimumSize = new Size(PARAM_LABEL_SIZE, 0);
                }
                // Either consumes a _skipModify armed by FillParameters or marks the view modified
                // as a user choice.
                checkAndModify();
            }
            UpdateValidationState();
        }

        void onValueChanged(object sender, EventArgs e)
        {
            checkAndModify();
        }

        /// <summary>
        /// A SpinEdit gives DoubleValue; a TextBox's text or a ComboBox's selected data gives
        /// StringValue, which is empty when nothing is selected.
        /// </summary>
        DeviceOperationParameter toParameter(KeyValuePair<string, Tuple<Label, UniversalWidget>> parameter) =>
            parameter.Value.Item2 switch
            {
                SpinEdit spinEdit => new DeviceOperationParameter
                {
                    Id = parameter.Key, 
                    DoubleValue = spinEdit.Value
                },
                TextBox tb => new DeviceOperationParameter { Id = parameter.Key, StringValue = tb.Text },
                ComboBox cb => new DeviceOperationParameter { Id = parameter.Key, StringValue = cb.SelectedData?.ToString() ?? "" },
                _ => null
            };

        /// <summary>
        /// Removes both controls of every row, unsubscribes its handler and drops one last layout
        /// row per entry; rows were appended as 1..n, so only the action row remains.
        /// </summary>
        void clearProperties()
        {
            _propertiesList.ForEach(pair =>
            {
                Controls.Remove(pair.Value.Item1);
                Controls.Remove(pair.Value.Item2);
                switch (pair.Value.Item2)
                {
                    case SpinEdit spinEdit:
                        spinEdit.ValueChanged -= onValueChanged;
                        break;

                    case TextBox tb:
                        tb.TextChanged -= onValueChanged;
                        break;

                    case ComboBox comboBox:
                        comboBox.ItemSelected -= onValueChanged;
                        break;
                }

                _layout.RemoveLastRow();
            });
            _propertiesList.Clear();
            _actionLabel.MinimumSize = new Size(LABEL_SIZE, 0);
        }

        /// <summary>
        /// A pending _skipModify is consumed instead of setting IsModified, so each arming skips
        /// exactly one change.
        /// </summary>
        void checkAndModify()
        {
            if (_skipModify)
            {
                _skipModify = false;
            }
            else
            {
                IsModified = true;
            }
        }
        
        static readonly Padding LABEL_PADDING = new Padding(0, 3, 0, 0); 
    }
}
