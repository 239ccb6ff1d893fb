/*
 * Edits one Script at a time through a name box and a text box, and shows a live preview of it.
 * Edits are written straight into the current Script. Text changes refresh the preview after a
 * delay, and each refresh raises ContextReady so owners can read the parsed context. NameChanged
 * reports renames, and Variables holds values pushed into the preview's context.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Resources;

namespace DRAREREX.System.Map.AxiomRenderFramework.Controls
{
    public class ScriptEditor : UniversalWidget
    {
        readonly TextBox _scriptNameBox = new TextBox(true, true);
        readonly TextBox _scriptBox = new TextBox(true, true) {MultiLine = true};
        readonly WidgetParserPreview _preview = new WidgetParserPreview() {FixedSize = new global::System.Drawing.Size(0, 100)};
        Task _task;
        bool _settingScript;
        public readonly Dictionary<string, object> Variables = new Dictionary<string, object>();
        public event EventHandler NameChanged;
        public event EventHandler ContextReady;

        public ScriptEditor()
        {
            var layout = BoxLayout.Vertical;
            layout.Items.Add(ItemWithCaption.Create(_scriptNameBox, "Script name:"));
            layout.Items.Add(ItemWithCaption.Create(_scriptBox, "Script:"));
            layout.Items.Add(ItemWithCaption.Create(_preview, "Preview:"));
            layout.Padding = Dialog.InnerPadding;
            Layout = layout;
            updateEnable();
            _scriptNameBox.TextChanged += onNameChanged;
            _scriptBox.TextChanged += onScriptChanged;
        }

        public JObjectContext Context => _preview.Context;

        public Script Script { get; private set; }

        /// <summary>
        /// Before switching, the outgoing script takes the current box texts. The flag stops the
        /// text-box events from scheduling a delayed refresh while the new script loads, and the
        /// preview is then refreshed at once.
        /// </summary>
        public void SetScript(Script value)
        {
            if (Script != value)
            {
                if (Script != null)
                {
                    Script.Name = _scriptNameBox.Text;
                    Script.Text = _scriptBox.Text;
                }
                Script = value;
                updateEnable();
                if (Script != null)
                {
                    _settingScript = true;
                    _scriptNameBox.Text = Script.Name;
                    _scriptBox.Text = Script.Text;
                    _settingScript = false;
                    updateScript();
                }
            }
        }

        public object GetVariableValue(string name)
        {
            // A null, empty or unknown name yields null.
            object value = null;
            if (!string.IsNullOrEmpty(name))
                Variables.TryGetValue(name, out value);
            return value;
        }

        public void UpdateVariablesValues()
        {
            Context.SetVariables(Variables);
        }

        void updateEnable()
        {
            _scriptNameBox.IsEnabled = _scriptBox.IsEnabled = Script != null;
        }

        void onNameChanged(object sender, EventArgs e)
        {
            // Skips when the text already equals the name, so loading a script in SetScript does
            // not raise NameChanged.
            if (_scriptNameBox.Text == Script.Name)
                return;
            Script.Name = _scriptNameBox.Text;
            CallHelper.Call(this, NameChanged);
        }

        void onScriptChanged(object sender, EventArgs e)
        {
            Script.Text = _scriptBox.Text;
            // Only one delayed refresh is pending at a time: _task stays set until updateScript
            // runs and clears it, so further changes before then fold into that one refresh.
            if (_task == null && !_settingScript)
                _task = CallHelper.Delay(500, updateScript);
        }

        void updateScript()
        {
            _task = null;
            _preview.SetScript(Script.Text, Variables);
            CallHelper.Call(this, ContextReady);
        }
    }
}
