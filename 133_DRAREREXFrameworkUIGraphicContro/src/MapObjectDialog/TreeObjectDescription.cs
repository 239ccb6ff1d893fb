/*
 * Describes how objects of one runtime type appear in a tree: a name delegate that is given an
 * IObjectNamingService, optional children and data delegates, and three flags. The flags are set
 * by chainable methods that return the same instance, e.g. new TreeObjectDescription(t,
 * f).SetRoot().SetUniqueChildren(). The generic subclass accepts delegates typed on T and wraps
 * each to take object, casting with 'as', so an argument that is not a T reaches the delegate as
 * null.
 */
using System;
using System.Collections;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.MapObjectDialog
{
    public class TreeObjectDescription
    {
        public Type Type;
        public Func<object, IObjectNamingService, string> GetName;
        public Func<object, IEnumerable> GetChildren;
        public Func<object, object> GetData;
        public bool Root = false;
        public bool ChildrenRequired = false;
        public bool UniqueChildren = false;

        public TreeObjectDescription(Type type, Func<object, IObjectNamingService, string> getName, Func<object, IEnumerable> getChildren = null, Func<object, object> getData = null)
        {
            Type = type;
            GetName = getName;
            GetChildren = getChildren;
            GetData = getData;
        }

        public TreeObjectDescription SetRoot()
        {
            Root = true;
            return this;
        }
        public TreeObjectDescription SetChildrenRequired()
        {
            ChildrenRequired = true;
            return this;
        }
        public TreeObjectDescription SetUniqueChildren()
        {
            UniqueChildren = true;
            return this;
        }
    }

    public class TreeObjectDescription<T> : TreeObjectDescription
        where T : class
    {
        public TreeObjectDescription(Func<T, IObjectNamingService, string> getName, Func<T, IEnumerable> getChildren = null, Func<T, object> getData = null)
            : base(typeof(T), getName == null ? null : (o, ns) => getName(o as T, ns), convert(getChildren), convert(getData))
        {
        }

        private static Func<object, T2> convert<T2> (Func<T, T2> f)
        {
            // The explicit cast gives the conditional a type. A null delegate comes back as null
            // rather than wrapped, so callers can still test for its absence.
            return f == null ? (Func<object, T2>)null : (o => f(o as T));
        }
    }
}
