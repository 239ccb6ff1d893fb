/*
 * Builds a widget tree from a JSON object. parse walks each property in order and sends Type,
 * Items and Var to fixed processors. Every other property goes to Expressions.SetProperty.
 * Afterwards it attaches Layout to Widget. Each object in Items gets a child context that shares
 * the parent's Variables list, so one list serves the whole tree. The Control variable is filled
 * from the constructor argument before parsing starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using DRAREREX.Framework.UI.Layouts;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class JObjectContext
    {
        /// <summary>
        /// DEFAULT carries only an error and has no widget, layout or control.
        /// </summary>
        public static readonly JObjectContext DEFAULT = new JObjectContext(new Exception());

        public UniversalWidget   Widget;
        public Layout            Layout;
        public List<Variable>    Variables = new List<Variable>();
        public Exception         Error;

        public JObjectContext(JObject jObject, object control)
        {
            // Control is set before parse, so expressions in the JSON can already find it.
            SetControl(control);
            parse(jObject);
        }

        public JObjectContext(JObject jObject, JObjectContext parentContext)
        {
            // The child takes the same list instance, so variables created in a child are visible
            // to the parent and to siblings. Children get no Control value of their own.
            Variables = parentContext.Variables;
            parse(jObject);
        }

        public JObjectContext(Exception error)
        {
            Error = error;
        }

        public ILayoutItem LayoutItem => Layout ?? (ILayoutItem)Widget;

        /// <summary>
        /// Leaves out variables declared in the script and the Control variable.
        /// </summary>
        public IEnumerable<Variable> ExternalVariables => Variables.Where(variable => !variable.DefinedInScript && variable.Name != "Control");

        #region Variables

        public Variable GetVariable(string name, bool allowCreate)
        {
            // The first match by name wins; GetVariable only adds a name that is not yet present.
            Variable variable = Variables.FirstOrDefault(v => v.Name == name);
            if (variable == null && allowCreate)
            {
                variable = new Variable(name, null);
                Variables.Add(variable);
            }
            return variable;
        }

        public bool SetVariable(string name, object value)
        {
            // Nothing is created here, so SetVariables skips keys with no existing variable and
            // gives no error.
            Variable variable = GetVariable(name, false);
            variable?.SetValue(value, false);
            return variable != null;
        }

        public void SetVariables(Dictionary<string, object> variables)
        {
            variables?.ForEach(pair => SetVariable(pair.Key, pair.Value));
        }

        public void SetControl(object control)
        {
            if(control != null)
            {
                Variable variable = GetVariable("Control", true);
                // With forceUpdate false, dependent expressions are re-evaluated only when the new
                // value differs from the stored one.
                variable.SetValue(control, false);
            }
        }

        #endregion Variables

        #region Parsing

        /// <summary>
        /// An unknown Type name makes the typeProcessors indexer throw KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<string, Action<JObjectContext>> typeProcessors = new Dictionary<string, Action<JObjectContext>>() {
                { "Stack", context => { context.Widget = new ContainerWidget(); context.Layout = new StackLayout(); } },
                { "Image", context => { context.Widget = new ImageWidget("", false); } },
            };

        static readonly Dictionary<string, Action<JToken, JObjectContext>> propertyProcessors = new Dictionary<string, Action<JToken, JObjectContext>>() {
                { "Type",  (value, context) => { string typeName = value.ToObject<string>(); typeProcessors[typeName](context); } },
                { "Items", (value, context) => {
                    // An Items value that is not an array is ignored.
                    var tokenArray = value as JArray;
                    if(tokenArray != null)
                    {
                        var subContexts = tokenArray.Select(token => new JObjectContext(token as JObject, context));
                        // With a layout, the children's layout items replace the layout's items.
                        // Without one, the child widgets are added straight to the widget's
                        // Controls. Either branch enumerates the lazy Select once, so each child
                        // is parsed once.
                        if(context.Layout != null)
                        {
                            context.Layout.Items.Clear();
                            context.Layout.Items.AddRange(subContexts.Select(item => item.LayoutItem).ToList());
                        }
                        else
                        {
                            subContexts.ForEach(item => context.Widget.Controls.Add(item.Widget));
                        }
                    }    
                  }
                },
                { "Var",   Expressions.SetVariable },
            };

        void parse(JObject jObject)
        {
            // Properties run in JSON order, so Type must come before Items and before widget
            // properties, because those read the Widget and Layout that Type creates.
            foreach(var prop in jObject.Properties())
            {
                Action<JToken, JObjectContext> propProcessor;
                if(propertyProcessors.TryGetValue(prop.Name, out propProcessor))
                {
                    propProcessor(prop.Value, this);
                }
                else
                {
                    Expressions.SetProperty(prop, this);
                }
            }

            if(Widget != null)
            {
                Widget.Layout = Layout;
                // A widget with no explicit Size sizes itself.
                if(jObject.Property("Size") == null)
                {
                    Widget.AutoSize = true;
                }
            }
        }

        #endregion Parsing
    }
}
