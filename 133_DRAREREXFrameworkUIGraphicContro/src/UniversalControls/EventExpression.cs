/*
 * Attaches a script expression to a widget event. The constructor subscribes a handler on
 * context.Widget through reflection, and every time the event fires the wrapped Value expression
 * is evaluated for its side effects. Evaluate itself always returns null.
 */
using System;
using System.Reflection;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using Newtonsoft.Json.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

/// <summary>
/// Expression to attach event - evaluates its value when the event is raised
/// </summary>
internal class EventExpression : DependentExpression {
  private EventInfo _event;

  /// <inheritdoc />
  public EventExpression(JObjectContext context, Newtonsoft.Json.Linq.JProperty property, EventInfo eventInfo) : base(context, property) {
      Guard.ArgumentNotNull<UniversalWidget>(context.Widget, "Target");
      _event = Guard.ArgumentNotNull<EventInfo>(eventInfo, "Event");

      EventHandler handler = onEvent;
      // CreateDelegate rebinds onEvent to the event's own handler type, so the event's signature
      // must be compatible with (object, EventArgs).
      _event.AddEventHandler(context.Widget,
                             Delegate.CreateDelegate(_event.EventHandlerType, this, handler.Method));
  }

  private void onEvent(object sender, EventArgs e) {
      Value.Evaluate();
  }

  /// <inheritdoc />
  public override object Evaluate() => null;
}
