/*
 * Dialog for editing a map object: its name, a list of scripts, the external variables the
 * selected script declares, and the camera adapter bound to each variable. Selecting a script
 * loads it into the ScriptEditor, and when the editor's context is ready the variable list is
 * rebuilt. Selecting a variable selects its bound equipment; selecting equipment stores it in the
 * editor's Variables and pushes the values into the context. The "New script..." item is always
 * kept last in the script list.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Resources;

namespace DRAREREX.System.Map.AxiomRenderFramework.Controls
{
    class VirtualObjectDialog : Dialog
    {
        readonly TextBox _markerNameBox = new TextBox(true, true);
        readonly ScriptEditor _scriptEditor = new ScriptEditor();
        readonly ItemListView _scriptList = new ItemListView(false, "Button.ItemsBackground");
        readonly ItemListView _variablesList = new ItemListView(false, "Button.ItemsBackground");
        readonly ItemListView _equipmentList = new ItemListView(false, "Button.ItemsBackground");

        /// <summary>
        /// FixedSize is set before base.Create. Through updateEnable, the variables and equipment
        /// lists start disabled until a script and then a variable are chosen.
        /// </summary>
        protected override void Create()
        {
            FixedSize = new Size(1024, 768);
            base.Create();

            var left = BoxLayout.Vertical;
            left.Items.Add(ItemWithCaption.Create(_markerNameBox, "Object name:"));
            left.Items.Add(ItemWithCaption.Create(_scriptList, "Select script:"));
            left.Items.Add(ItemWithCaption.Create(_variablesList, "Variables:"));
            left.Items.Add(ItemWithCaption.Create(_equipmentList, "Equipment:"));
            left.Padding = InnerPadding;
            fillEquipment();

            var newScriptItem = _scriptList.Add("New script...");
            newScriptItem.Click += onNewScript;
            _scriptList.SelectionChanged += onScriptSelected;
            _scriptList.SetItemConstructor(x => new RemovableListItem(false));
            _variablesList.SelectionChanged += onVariableSelected;
            _equipmentList.SelectionChanged += onEquipmentSelected;

            var layout = BoxLayout.Horizontal;
            layout.Items.Add(left);
            layout.Items.Add(_scriptEditor);
            layout.Padding = InnerPadding;
            _scriptEditor.NameChanged += onScriptNameChanged;
            _scriptEditor.ContextReady += onScriptReady;

            ContentPanel.Layout = layout;
            updateEnable();
        }

        void fillEquipment()
        {
            var bl = ServiceLocator.GetInstance<DRAREREX.BusinessLayer.Contracts.IBusinessLayerProvider>();
            // Each available camera adapter becomes a row showing its id and name, with the
            // adapter itself as the row data that variables are bound to.
            bl.GetAvailableCameraAdapters().ForEach((ICameraAdapter cam) =>
            {
                _equipmentList.Add(cam.DisplayIdWithName, cam);
            });
        }

        void onNewScript(object sender, EventArgs e)
        {
            _scriptList.Selected = addScript(new Script {Id = Guid.NewGuid(), Name = "New script", Text = string.Empty});
            _scriptList.InvalidateLayout();
        }

        ListItem addScript(Script script)
        {
            // Inserting at Count - 1 places the script just before the trailing "New script..."
            // item; with two scripts plus that item, Count is 3 and the new script goes to index
            // 2.
            return _scriptList.Insert(_scriptList.Count - 1, script.Name, script);
        }

        public Guid ScriptId
        {
            get => script.Id;
            // Selects the list's script of this id (as its caller, the editable map view, sets it after Scripts).
            set => _scriptList.Selected = _scriptList.AllItems().FirstOrDefault(item => (item.Data as Script)?.Id == value);
        }

        Script script
        {
            get => _scriptEditor.Script;
            set => _scriptEditor.SetScript(value);
        }

        public List<Script> Scripts
        {
            get
            {
                // OfType drops rows whose data is not a Script, such as the "New script..." item.
                return _scriptList.AllItems().Select(item => item.Data).OfType<Script>().ToList();
            }
            set
            {
                // Removes every row but the last, which is the "New script..." item. It then adds
                // copies of the given scripts, so dialog edits change only the copies until they
                // are read back through this property.
                while (_scriptList.Count > 1)
                    _scriptList.RemoveAt(0);
                value.ForEach(script => addScript(new Script {Id = script.Id, Name = script.Name, Text = script.Text}));
            }
        }

        public string MarkerName
        {
            get => _markerNameBox.Text;
            set => _markerNameBox.Text = value;
        }

        public Dictionary<string, string> ScriptVariables
        {
            get
            {
                // Only variables with a value are returned, each value as its ToString text, which
                // is the form the setter matches against.
                return _scriptEditor.Context.ExternalVariables
                    .Where(v => v.Value != null)
                    .ToDictionary(v => v.Name, v => v.Value.ToString());
            }
            set
            {
                value.ForEach(pair =>
                {
                    // A stored text maps back to the equipment row whose data has the same
                    // ToString text; entries with no match are skipped.
                    var data = _equipmentList.AllItems().Select(item => item.Data).FirstOrDefault(itemData => itemData.ToString() == pair.Value);
                    if (data != null)
                        _scriptEditor.Variables[pair.Key] = data;
                });
                variableValuesUpdated();
            }
        }

        public string SelectedVariable
        {
            get => _variablesList.SelectedData as string;
            set
            {
                _variablesList.SelectedData = value;
                updateEnable();
            }
        }

        public object SelectedEquipment
        {
            get => _equipmentList.SelectedData;
            set => _equipmentList.SelectedData = value;
        }

        void onScriptSelected(object sender, EventArgs e)
        {
            script = _scriptList.SelectedData as Script;
        }

        void onScriptNameChanged(object sender, EventArgs e)
        {
            var script = _scriptList.Selected?.Data as Script;
            if (script != null)
                _scriptList.Selected.Text = script.Name;
        }

        void onScriptReady(object sender, EventArgs e)
        {
            updateVariableList();
        }

        void updateVariableList()
        {
            // The list is rebuilt from the context's external variables as "name: value" rows,
            // with an empty value for unbound ones, and the previous selection is restored by
            // variable name.
            var selectedVar = SelectedVariable;
            _variablesList.Clear();
            _scriptEditor.Context.ExternalVariables.ForEach(variable =>
            {
                var value = _scriptEditor.GetVariableValue(variable.Name)?.ToString() ?? string.Empty;
                _variablesList.Add(variable.Name + ": " + value, variable.Name);
            });
            SelectedVariable = selectedVar;
        }

        void onVariableSelected(object sender, EventArgs e)
        {
            updateEnable();
            // Shows the equipment bound to the newly selected variable, or null when it has none.
            SelectedEquipment = _scriptEditor.GetVariableValue(SelectedVariable);
        }

        void updateEnable()
        {
            _variablesList.IsEnabled = script != null;
            _equipmentList.IsEnabled = SelectedVariable != null;
        }

        void onEquipmentSelected(object sender, EventArgs e)
        {
            // Nothing is stored without both a variable and equipment. Reselecting the equipment
            // already bound to that variable (same reference) causes no refresh.
            if (SelectedVariable == null || SelectedEquipment == null)
                return;
            var data = _scriptEditor.GetVariableValue(SelectedVariable);
            if (data != null && data == SelectedEquipment)
                return;
            _scriptEditor.Variables[SelectedVariable] = SelectedEquipment;
            variableValuesUpdated();
        }

        void variableValuesUpdated()
        {
            // The variable rows are rebuilt to show the new bindings before the values are pushed
            // into the editor's context.
            updateVariableList();
            _scriptEditor.UpdateVariablesValues();
        }
    }
}
