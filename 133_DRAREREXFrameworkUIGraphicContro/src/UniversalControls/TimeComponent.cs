using System;
using System.Reflection;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// One named date or time part with its format, limits and the property reflected from the
    /// given type.
    /// </summary>
    public class TimeComponent
    {
        /// <summary>
        /// Name of the component property
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Format interval components
        /// </summary>
        public string Format { get; }

        /// <summary>
        /// Min value interval components
        /// </summary>
        public int Min { get; }

        /// <summary>
        /// Max value interval components
        /// </summary>
        public int Max { get; }

        /// <summary>
        /// Property of the given type with name Name
        /// </summary>
        public PropertyInfo Property { get; }

        /// <summary>
        /// Property is null when the type has no public property with this name.
        /// </summary>
        public TimeComponent( string name, string format, int min, int max, Type type )
        {
            Name = name;
            Format = format;
            Min = min;
            Max = max;

            Property = type.GetProperty( name );
        }
    }
}
