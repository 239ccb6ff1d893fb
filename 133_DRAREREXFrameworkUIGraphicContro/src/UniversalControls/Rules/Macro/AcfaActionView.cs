/*
 * A property view for choosing one device operation and editing its parameters. It converts that
 * choice to and from a JSON request string. FillOperations loads the operations into the action
 * combo box and removes any parameter rows. Selecting an operation builds one label and editor row
 * per parameter and hooks each editor to checkAndModify, which sets IsModified. Request serializes
 * the selection together with NodeUid. ParseRequest reverses this, and uses _skipModify so that
 * restoring values does not mark the view as modified.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Padding = System.Windows.Forms.Padding;


namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro
{
    public class AcfaActionView : BaseRulePropertyView
    {
        #region Fields
        /// <summary>
        /// Adds 3 pixels of top padding to the action label and to each parameter label.
        /// </summary>
        public static readonly Padding LABEL_PADDING = new Padding(0, 3, 0, 0);

        /// <summary>
        /// LABEL_SIZE is the minimum width of the action label, and EDITOR_SIZE is the width passed
        /// to CreateEditor for each parameter editor.
        /// </summary>
        public const int LABEL_SIZE = 250;
        public const int EDITOR_SIZE = 200;

        /// <summary>
        /// Keyed by parameter name, with one label and editor pair per row of the selected
        /// operation. Request, ParseRequest and clearProperties all work from this dictionary.
        /// </summary>
        private readonly Dictionary<string, Tuple<Label, UniversalWidget>> _propertiesList = new Dictionary<string, Tuple<Label, UniversalWidget>>();

        private ComboBox _comboNodeActions = new ComboBox();
        private TableLayout _layout = new TableLayout();

        /// <summary>
        /// A one-shot guard. When it is set, the next checkAndModify call clears it instead of
        /// setting IsModified.
        /// </summary>
        private bool _skipModify;
        #endregion

        #region Constructors
        public AcfaActionView()
        {
            var labelAction = new Label
            {
                AutoSize = false,
                MinimumSize = new Size(LABEL_SIZE, 0),
                Padding = LABEL_PADDING,
                Text = StringResources.Rules_Acfa_Action
            };

            // Choosing an action rebuilds the parameter rows beneath it.
            _comboNodeActions.ItemSelected += onNodeActionsItemSelected;

            _layout.Padding = LAYOUT_PADDING;
            // Row 0 holds the action label and combo box, and parameter rows start at row 1.
            _layout.Add(labelAction, 0, 0, Alignment.LEFT);
            _layout.Add(_comboNodeActions, 2, 0, 2, 1);
            Layout = _layout;

            AutoSize = true;
        }
        #endregion

        #region Public properties/methods
        public string NodeUid { get; private set; }

        /// <summary>
        /// Yields {"UID":NodeUid,"id":operation Name,"properties":[...]}, with one entry per editor
        /// built by getJsonObject. When no operation is selected it yields an empty string.
        /// </summary>
        public string Request
        {
            get
            {
                if (_comboNodeActions.SelectedData is IDeviceOperation operation)
                {
                    return JsonConvert.SerializeObject(new
                    {
                        UID = NodeUid,
                        id = operation.Name,
                        properties = _propertiesList?.Select(getJsonObject)
                    });
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Finds the loaded operation whose Name equals the request's "id". Returns null for an
        /// empty request, for no match, or after a logged parse error. json keeps the parsed object
        /// even when nothing matches.
        /// </summary>
        public IDeviceOperation GetOperation(string request, out JObject json)
        {
            json = null;
            if (string.IsNullOrEmpty(request))
            {
                return null;
            }

            try
            {
                json = JObject.Parse(request);
                string actionId = json.SelectToken("id").ToString();

                // Looks only at items already loaded by FillOperations, so it finds nothing while
                // the combo box is empty.
                var action = _comboNodeActions.Items.FirstOrDefault(i => (i.Data as IDeviceOperation).Name == actionId);
                if (action != null)
                {
                    return action.Data as IDeviceOperation;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[" + nameof(AcfaComponentView) + "]: parseRequest");
            }

            return null;
        }

        /// <summary>
        /// Restores a request produced by Request. It selects the operation, then copies each
        /// stored value into the editor with the same id.
        /// </summary>
        public void ParseRequest(string request)
        {
            if (string.IsNullOrEmpty(request))
            {
                return;
            }

            try
            {
                IDeviceOperation operation = GetOperation(request, out JObject json);
                if (operation == null)
                {
                    return;
                }
                // Set before the selection changes, so the checkAndModify that follows from the
                // selection does not mark the view as modified.
                _skipModify = true;
                _comboNodeActions.SelectedData = operation;
                var properties = json["properties"] as JArray;

                // Values are applied only when the stored property count equals the current editor
                // count. For example, 3 stored entries against 2 editors leaves every editor at
                // its default.
                if (_propertiesList.Count() != properties.Count())
                {
                    return;
                }

                _propertiesList.ForEach(p =>
                {
                    if (properties.FirstOrDefault(obj => (string)obj["id"] == p.Key) is JObject propertyJson)
                    {
                        var jsonValueToken = propertyJson.SelectToken("valueString");
                        var jsonValueToken2 = propertyJson.SelectToken("valueInt32");

                        // Set again for each property because checkAndModify clears the flag after
                        // one suppressed call.
                        _skipModify = true;
                        if (jsonValueToken != null)
                        {
                            var jsonValue = (string)jsonValueToken;


                            // A valueString goes to a ComboBox as its selected data or to a
                            // TextBox as its text. A valueInt32 is used only when no valueString
                            // exists, and it sets a SpinEdit.
                            if (p.Value.Item2 is ComboBox comboBox)
                            {
                                comboBox.SelectedData = jsonValue;
                            }
                            else if (p.Value.Item2 is TextBox textBox)
                            {
                                textBox.Text = jsonValue;
                            }
                        }
                        else if (jsonValueToken2 != null)
                        {
                            var jsonValue = (int)jsonValueToken2;
                            var spinedit = p.Value.Item2 as SpinEdit;
                            spinedit.Value = jsonValue;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[" + nameof(AcfaComponentView) + "]: parseRequest");
            }
            finally
            {
                // Clears the guard on every exit path, including early returns and logged errors,
                // so that later user edits mark the view modified.
                _skipModify = false;
            }
        }

        /// <summary>
        /// Replaces the operation list. Each item shows DisplayName and carries the operation as
        /// its data. The previous selection and parameter rows are discarded, so ParseRequest must
        /// run afterwards to restore a request.
        /// </summary>
        public void FillOperations(IEnumerable<IDeviceOperation> nodeOperations)
        {
            _comboNodeActions.Items.Clear();
            _comboNodeActions.Text = string.Empty;

            clearProperties();

            _comboNodeActions.Items.AddRange(nodeOperations
                .Select(o => new ItemDescription(o.DisplayName, o)));
        }

        /// <summary>
        /// The UID written into Request.
        /// </summary>
        public void SetNodeUid(string uid) => NodeUid = uid;

        #endregion

        #region Private methods
        /// <summary>
        /// Rebuilds the parameter rows for the newly selected operation, placing parameter n at
        /// layout row 1+n, and then reports a modification.
        /// </summary>
        private void onNodeActionsItemSelected(object sender, EventArgs e)
        {
            if (_comboNodeActions.SelectedData is IDeviceOperation deviceOperation)
            {
                clearProperties();

                deviceOperation.Parameters.ForEach((parameter, index) =>
                {
                    var lblName = new Label
                    {
                        Text = parameter.DisplayName.IsNullOrEmpty() ? parameter.Name : parameter.DisplayName,
                        Padding = LABEL_PADDING
                    };

                    UniversalWidget editor = DeviceNodeExtensions.CreateEditor(parameter, EDITOR_SIZE).Item1;

                    // The handler hooked up must match the control CreateEditor returned. An enum
                    // constraint gives a ComboBox, an int type gives a SpinEdit, and anything else
                    // gives a TextBox; clearProperties unhooks by the same three types.
                    if (parameter.EnumConstraint != null)
                    {
                        ((ComboBox)editor).ItemSelected += onValueChanged;
                    }
                    else if (parameter.Type == typeof(int))
                    {
                        ((SpinEdit)editor).ValueChanged += onValueChanged;
                    }
                    else
                    {
                        ((TextBox)editor).TextChanged += onValueChanged;
                    }

                    // Dictionary.Add throws if two parameters share a Name.
                    _propertiesList.Add(parameter.Name, new Tuple<Label, UniversalWidget>(lblName, editor));
                    _layout.Add(lblName, 0, 1 + index, Alignment.LEFT);
                    _layout.Add(editor, 2, 1 + index);

                    Controls.Add(lblName);
                    Controls.Add(editor);
                });

                checkAndModify();
            }
        }

        private void onValueChanged(object sender, EventArgs e)
        {
            checkAndModify();
        }

        /// <summary>
        /// Builds one "properties" entry. A SpinEdit fills valueInt32, while a TextBox or ComboBox
        /// fills valueString, with an empty string when the combo box has no selection. Every other
        /// value field is written as an empty string or false. Any other editor type yields null.
        /// </summary>
        private object getJsonObject(KeyValuePair<string, Tuple<Label, UniversalWidget>> parameter)
        {
            if (parameter.Value.Item2 is SpinEdit spinEdit)
            {
                return new
                {
                    id = parameter.Key,
                    valueInt32 = spinEdit.Value,
                    valueInt64 = "",
                    valueSingle = "",
                    valueDouble = "",
                    valueBytes = "",
                    valueBoolean = false,
                    @private = false
                };
            }
            else if (parameter.Value.Item2 is TextBox textBox)
            {
                return new
                {
                    id = parameter.Key,
                    valueString = textBox.Text,
                    valueInt64 = "",
                    valueSingle = "",
                    valueDouble = "",
                    valueBytes = "",
                    valueBoolean = false,
                    @private = false
                };
            }
            else if (parameter.Value.Item2 is ComboBox comboBox)
            {
                return new
                {
                    id = parameter.Key,
                    valueString = comboBox.SelectedData?.ToString() ?? "",
                    valueInt64 = "",
                    valueSingle = "",
                    valueDouble = "",
                    valueBytes = "",
                    valueBoolean = false,
                    @private = false
                };
            }

            return null;
        }

        /// <summary>
        /// Removes each parameter row's controls and handler, and removes one layout row per
        /// parameter so that the action row at row 0 remains.
        /// </summary>
        private void clearProperties()
        {
            _propertiesList.ForEach(pair =>
            {
                Controls.Remove(pair.Value.Item1);
                Controls.Remove(pair.Value.Item2);
                if (pair.Value.Item2 is SpinEdit spin)
                {
                    spin.ValueChanged -= onValueChanged;
                }
                else if (pair.Value.Item2 is TextBox txt)
                {
                    txt.TextChanged -= onValueChanged;
                }
                else if (pair.Value.Item2 is ComboBox cmb)
                {
                    cmb.ItemSelected -= onValueChanged;
                }

                _layout.RemoveLastRow();
            });
            _propertiesList.Clear();
        }

        /// <summary>
        /// Sets IsModified unless _skipModify is armed, in which case it only disarms the guard.
        /// </summary>
        private void checkAndModify()
        {
            if (_skipModify)
            {
                _skipModify = false;
                return;
            }
            IsModified = true;
        }
        #endregion
    }
}
