/*
 * Named collection of per-event visual forms with one fallback form in Default. Add routes a null
 * or empty event name to Default, which replaces any earlier default, and stores other names in
 * Events, where the first entry for a name wins.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Visualization;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.LogicalObjects.Visualization
{
    public class Visualization<T> : FriendlyNamedObject, IVisualization<T>
    {
        public T Default { get; private set; }

        public string Name { get { return DisplayId.Value; } }

        public string Type { get; private set; }

        public Dictionary<string, T> Events { get; private set; } = new Dictionary<string, T>();

        public Visualization(string name, string displayName, string type) : base(name, displayName)
        {
            // DisplayId and DisplayName are assigned again from the constructor arguments after
            // the base constructor has run.
            this.DisplayId = new DisplayId(name);
            this.DisplayName = displayName;
            this.Type = type;
        }

        public void Add([CanBeNull] string name, T eventForm)
        {
            if (string.IsNullOrEmpty(name))
            {
                Default = eventForm;
                return;
            }

            // A duplicate name is ignored silently, so the first form registered for a name is
            // kept.
            if (Events.ContainsKey(name))
            {
                return;
            }

            Events.Add(name, eventForm);
        }
    }
}
