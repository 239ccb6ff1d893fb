/*
 * Parses a widget script and shows either the resulting widget or the parse error message. The
 * parse result is exposed as Context for callers that read its variables.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.AxiomRenderFramework.Controls
{
    public class WidgetParserPreview : UniversalWidget
    {
        readonly UniversalWidget _preview;
        readonly Label _errorLabel;

        public JObjectContext Context { get; private set; }

        public void SetScript(string script, Dictionary<string, object> variables)
        {
            _preview.Controls.Clear();
            // An empty or null script yields JObjectContext.DEFAULT instead of being parsed;
            // earlier preview content has already been cleared.
            if (!string.IsNullOrEmpty(script))
            {
                Context = WidgetParser.Parse(script, _preview);
                var widget = Context.Widget;
                if (widget != null) // and add it to the preview widget
                {
                    widget.ValidateLayout();
                    _preview.Controls.Add(widget);
                }
                // Variables are applied twice, once as a whole and then one pair at a time through
                // SetVariable.
                Context.SetVariables(variables);
                variables.ForEach(pair => Context.SetVariable(pair.Key, pair.Value));
                if (Context.Error != null)
                    _errorLabel.Text = Context.Error.Message;
            }
            else
            {
                Context = JObjectContext.DEFAULT;
            }
            updateVisibility();
        }

        void updateVisibility()
        {
            // Exactly one of the preview and the error label is visible, chosen by whether the
            // context has an error.
            var hasError = Context.Error != null;
            _preview.IsVisible = !hasError;
            _errorLabel.IsVisible = hasError;
        }

        void onPreviewHoveredChanged(object sender, EventArgs e)
        {
            Context.SetControl(_preview);
        }
    }
}
