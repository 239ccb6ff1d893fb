/*
 * Builds an Animation<T> whose getter and setter read and write a named property of an object
 * through reflection.
 */
namespace DRAREREX.Framework.UI.Component
{
    using global::System;
    using global::System.Reflection;

    public static class PropertyAnimation
    {
        public static Animation<T> Create<T>(object obj, string property)
        {
            // The property is looked up once; if none matches, this is null and the delegates
            // throw only when invoked.
            PropertyInfo info = obj.GetType().GetProperty(property);
            return new Animation<T>(
                () => (T) info.GetValue(obj, null),
                value => info.SetValue(obj, value, null));
        }
    }
}
