using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Names the editor of a property: the factory that makes editor controls and the editor type
    /// it is to make.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class EditorFactoryAttribute : Attribute
    {
        public EditorFactoryAttribute(Type factoryType, Type editorType)
        {
            FactoryType = factoryType;
            EditorType = editorType;
        }

        public Type FactoryType { get; }

        public Type EditorType { get; }
    }
}
