// Stand-in for the IIOP.NET runtime: namespaces that files import without using anything of them here, each
// declared by one internal marker so that the imports resolve.
namespace Ch.Elca.Iiop.Cdr { internal static class NamespaceMarker { } }
namespace Ch.Elca.Iiop.CodeGeneration { internal static class NamespaceMarker { } }
namespace Ch.Elca.Iiop.CorbaObjRef { internal static class NamespaceMarker { } }
namespace Ch.Elca.Iiop.CorbaObjects { internal static class NamespaceMarker { } }
namespace Ch.Elca.Iiop.Util { internal static class NamespaceMarker { } }
namespace omg.org.CORBA.portable { internal static class NamespaceMarker { } }
namespace omg.org.CosNotification { internal static class NamespaceMarker { } }
namespace omg.org.IOP { internal static class NamespaceMarker { } }
namespace omg.org.PortableServer { internal static class NamespaceMarker { } }
namespace org.omg.boxedRMI { internal static class NamespaceMarker { } }
namespace org.omg.boxedIIOP { internal static class NamespaceMarker { } }
namespace Omg.Types { internal static class NamespaceMarker { } }
