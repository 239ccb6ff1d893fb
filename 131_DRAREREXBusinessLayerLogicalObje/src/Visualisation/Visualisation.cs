/*
 * Holds one default visualisation plus named variants keyed by event name for a given type. Add
 * sends a null or empty name to Default and overwrites any earlier default, while for a repeated
 * event name only the first value is kept.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Visualisation;
using DRAREREX.Framework.Utility;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.BusinessLayer.LogicalObjects.Visualisation
{
    public class Visualisation<T> : FriendlyNamedObject, IVisualisation<T>
	{
        public T Default
        {
            get;
            private set;
        }

        public Dictionary<string, T> Events { get; } = new Dictionary<string, T>();
        public string Type {get;}

		/// <summary>
		/// The display id is built from the name, and the hidden Name property below returns its
		/// value.
		/// </summary>
		public Visualisation(string name, string displayName, string type) : base(name, displayName)
		{
			DisplayId = new DisplayId(name);
			DisplayName = displayName;
            Type = type;
        }

        public void Add(string name, T eventForm)
        {
            if (string.IsNullOrEmpty(name))
            {
                Default = eventForm;
                return;
            }
            if (!Events.ContainsKey(name))
                Events.Add(name, eventForm);
        }

        /// <summary>
        /// Empty means no default has been set and no named event has been added.
        /// </summary>
        public bool IsEmpty => (Default == null) && !Events.Any();


        /// <summary>
        /// Gets a value that identifies this instance.
        /// </summary>
        public new string Name => DisplayId.Value;
    }
}
