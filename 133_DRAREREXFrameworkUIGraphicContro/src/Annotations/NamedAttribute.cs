using System;

namespace DRAREREX.Framework.UI.GraphicControls.Annotations.Injection
{
    /// <summary>
    /// Names the registration a constructor parameter is to be given when a container builds the control
    /// (ObjectTreeView: the graphic controls factory and renderer).
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class NamedAttribute : Attribute
    {
        public NamedAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
