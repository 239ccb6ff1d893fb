// Stand-in for the IIOP.NET runtime: the naming service itself (the part a TAO Naming_Service process plays), served over .NET Remoting.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Text;
using omg.org.CosNaming;
using omg.org.CosNaming.NamingContext_package;

namespace Ch.Elca.Iiop.Services {

    /// <summary>Serves a root naming context as "NameService" on a port of this process.</summary>
    public static class NameServiceHost {
        public const string ObjectUri = "NameService";

        public static IiopChannel Start(int port) {
            IiopChannel channel = new IiopChannel(port);
            ChannelServices.RegisterChannel(channel, false);
            RemotingServices.Marshal(new NamingContextImpl(), ObjectUri);
            return channel;
        }
    }

    /// <summary>
    /// A naming context: the bindings of one level, each an object or another context. The objects of other
    /// processes are held as remoting proxies and handed back as such, so a caller reaches the process that
    /// bound them.
    /// </summary>
    public class NamingContextImpl : MarshalByRefObject, NamingContextExt {
        private sealed class Entry {
            internal NameComponent Name;
            internal MarshalByRefObject Object;
            internal BindingType Type;
        }

        private readonly Dictionary<string, Entry> _bindings = new Dictionary<string, Entry>();

        public override object InitializeLifetimeService() {
            return null;
        }

        private static string Key(NameComponent component) {
            return component.id + "\u0000" + component.kind;
        }

        private static NameComponent[] Rest(NameComponent[] n) {
            return n.Skip(1).ToArray();
        }

        /// <summary>The context bound under the first component of n, for a name of several components.</summary>
        private NamingContext FirstContext(NameComponent[] n) {
            Entry entry;
            lock (_bindings) {
                _bindings.TryGetValue(Key(n[0]), out entry);
            }
            if (entry == null) {
                throw new NotFound(NotFoundReason.missing_node, n);
            }
            if (entry.Type != BindingType.ncontext) {
                throw new NotFound(NotFoundReason.not_context, n);
            }
            return (NamingContext)entry.Object;
        }

        private static void CheckName(NameComponent[] n) {
            if (n == null || n.Length == 0 || n.Any(component => component == null || string.IsNullOrEmpty(component.id) && string.IsNullOrEmpty(component.kind))) {
                throw new InvalidName();
            }
        }

        private void Add(NameComponent[] n, MarshalByRefObject obj, BindingType type) {
            CheckName(n);
            if (n.Length > 1) {
                NamingContext next = FirstContext(n);
                if (type == BindingType.ncontext) {
                    next.bind_new_context(Rest(n));
                }
                else {
                    next.bind(Rest(n), obj);
                }
                return;
            }
            lock (_bindings) {
                if (_bindings.ContainsKey(Key(n[0]))) {
                    throw new AlreadyBound();
                }
                _bindings.Add(Key(n[0]), new Entry { Name = n[0], Object = obj, Type = type });
            }
        }

        public void bind(NameComponent[] n, MarshalByRefObject obj) {
            Add(n, obj, BindingType.nobject);
        }

        /// <summary>Binds a new context, made in this process, under n and returns it.</summary>
        public NamingContext bind_new_context(NameComponent[] n) {
            CheckName(n);
            if (n.Length > 1) {
                return FirstContext(n).bind_new_context(Rest(n));
            }
            NamingContextImpl context = new NamingContextImpl();
            Add(n, context, BindingType.ncontext);
            return context;
        }

        public MarshalByRefObject resolve(NameComponent[] n) {
            CheckName(n);
            if (n.Length > 1) {
                return FirstContext(n).resolve(Rest(n));
            }
            Entry entry;
            lock (_bindings) {
                _bindings.TryGetValue(Key(n[0]), out entry);
            }
            if (entry == null) {
                throw new NotFound(NotFoundReason.missing_node, n);
            }
            return entry.Object;
        }

        public void unbind(NameComponent[] n) {
            CheckName(n);
            if (n.Length > 1) {
                FirstContext(n).unbind(Rest(n));
                return;
            }
            lock (_bindings) {
                if (!_bindings.Remove(Key(n[0]))) {
                    throw new NotFound(NotFoundReason.missing_node, n);
                }
            }
        }

        /// <summary>The first how_many bindings in bl; bi gives the rest, and is null when there is none.</summary>
        public void list(int how_many, out Binding[] bl, out BindingIterator bi) {
            Binding[] all;
            lock (_bindings) {
                all = _bindings.Values.Select(entry => new Binding(new[] { entry.Name }, entry.Type)).ToArray();
            }
            int first = Math.Min(Math.Max(how_many, 0), all.Length);
            bl = all.Take(first).ToArray();
            bi = first < all.Length ? new BindingIteratorImpl(all.Skip(first)) : null;
        }

        public MarshalByRefObject resolve_str(string sn) {
            return resolve(ToName(sn));
        }

        /// <summary>
        /// "a/b.k" gives the components (a, "") and (b, k): '/' separates components, a '.' (one at most) the id
        /// of a component from its kind, and '\' takes the next character as it is.
        /// </summary>
        private static NameComponent[] ToName(string sn) {
            if (string.IsNullOrEmpty(sn)) {
                throw new InvalidName();
            }
            List<NameComponent> name = new List<NameComponent>();
            StringBuilder id = new StringBuilder();
            StringBuilder kind = null;
            for (int i = 0; i < sn.Length; i++) {
                char c = sn[i];
                StringBuilder current = kind ?? id;
                if (c == '\\' && i + 1 < sn.Length) {
                    current.Append(sn[++i]);
                }
                else if (c == '/') {
                    name.Add(new NameComponent(id.ToString(), kind == null ? "" : kind.ToString()));
                    id = new StringBuilder();
                    kind = null;
                }
                else if (c == '.') {
                    if (kind != null) {
                        throw new InvalidName();
                    }
                    kind = new StringBuilder();
                }
                else {
                    current.Append(c);
                }
            }
            name.Add(new NameComponent(id.ToString(), kind == null ? "" : kind.ToString()));
            return name.ToArray();
        }
    }

    internal sealed class BindingIteratorImpl : MarshalByRefObject, BindingIterator {
        private readonly Queue<Binding> _rest;

        internal BindingIteratorImpl(IEnumerable<Binding> rest) {
            _rest = new Queue<Binding>(rest);
        }

        public bool next_one(out Binding b) {
            lock (_rest) {
                if (_rest.Count == 0) {
                    b = new Binding(new NameComponent[0], BindingType.nobject);
                    return false;
                }
                b = _rest.Dequeue();
                return true;
            }
        }

        public void destroy() {
            RemotingServices.Disconnect(this);
        }
    }
}
