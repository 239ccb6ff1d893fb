// Stand-in for the IIOP.NET runtime: the CosNaming interfaces and types (omg.org.CosNaming); Ch.Elca.Iiop.Services.NamingContextImpl serves them.
using System;
using System.Runtime.Serialization;
using Ch.Elca.Iiop;
using omg.org.CosNaming.NamingContext_package;

namespace omg.org.CosNaming {

    [Serializable]
    public class NameComponent {
        public string id;
        public string kind;

        public NameComponent(string id, string kind) {
            this.id = id;
            this.kind = kind;
        }

        public NameComponent(string id) : this(id, "") {
        }

        /// <summary>An empty name component, as XML serialization makes it before it sets the fields.</summary>
        public NameComponent() : this("", "") {
        }
    }

    public enum BindingType {
        nobject,
        ncontext
    }

    [Serializable]
    public struct Binding {
        public NameComponent[] binding_name;
        public BindingType binding_type;

        public Binding(NameComponent[] binding_name, BindingType binding_type) {
            this.binding_name = binding_name;
            this.binding_type = binding_type;
        }
    }

    public interface BindingIterator {
        bool next_one(out Binding b);

        void destroy();
    }

    /// <summary>
    /// A directory of names. A name of several components is looked up component by component through the
    /// contexts bound under the leading ones.
    /// </summary>
    public interface NamingContext {
        void bind(NameComponent[] n, MarshalByRefObject obj);

        MarshalByRefObject resolve(NameComponent[] n);

        void unbind(NameComponent[] n);

        /// <summary>Binds a new context under n and returns it.</summary>
        NamingContext bind_new_context(NameComponent[] n);

        /// <summary>Returns up to how_many bindings in bl and the rest through bi.</summary>
        void list(int how_many, out Binding[] bl, out BindingIterator bi);
    }

    /// <summary>Adds the string form of names: "a.kind/b" (a '.' separates id and kind, '/' the components).</summary>
    public interface NamingContextExt : NamingContext {
        MarshalByRefObject resolve_str(string sn);
    }
}

namespace omg.org.CosNaming.NamingContext_package {

    public enum NotFoundReason {
        missing_node,
        not_context,
        not_object
    }

    [Serializable]
    public class NotFound : AbstractUserException {
        public NotFoundReason why;
        public NameComponent[] rest_of_name;

        public NotFound(NotFoundReason why, NameComponent[] rest_of_name) : base("name not found: " + why) {
            this.why = why;
            this.rest_of_name = rest_of_name;
        }

        protected NotFound(SerializationInfo info, StreamingContext context) : base(info, context) {
            why = (NotFoundReason)info.GetInt32("why");
            rest_of_name = (NameComponent[])info.GetValue("rest_of_name", typeof(NameComponent[]));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("why", (int)why);
            info.AddValue("rest_of_name", rest_of_name);
        }
    }

    [Serializable]
    public class AlreadyBound : AbstractUserException {
        public AlreadyBound() : base("name already bound") {
        }

        protected AlreadyBound(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }

    [Serializable]
    public class InvalidName : AbstractUserException {
        public InvalidName() : base("invalid name") {
        }

        protected InvalidName(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }

    [Serializable]
    public class NotEmpty : AbstractUserException {
        public NotEmpty() : base("naming context not empty") {
        }

        protected NotEmpty(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }
}
