/*
 * Declares the client-side IIOP.NET mapping of a remote CORBA interface, so calls on it are
 * marshalled to a server object. Every operation except GetResult returns void, so any effect of
 * those calls is held on the server side. GetResult is the only operation that returns a value.
 */
using Ch.Elca.Iiop.Idl;
using garvito.ru.vmda.Queries;
using garvito.ru.vmda.Schema;

namespace garvito.ru.vmda.Queries
{
    /// <summary>
    /// The repository id must match the server's IDL type id, or calls through this interface will
    /// not resolve.
    /// </summary>
    [RepositoryID("IDL:garvito.ru/vmda/Queries/QueryDecorator:1.0")]
    [InterfaceType(IdlTypeInterface.ConcreteInterface)]
    public interface QueryDecorator : IIdlEntity
    {
        /// <summary>
        /// FromIdlName keeps the IDL operation name used on the wire, independent of the .NET
        /// method name.
        /// </summary>
        [FromIdlName("Width")]
        void Width(double min, double max);

        [FromIdlName("Height")]
        void Height(double min, double max);

        [FromIdlName("ObjectCategory")]
        void ObjectCategory(int categories);

        [FromIdlName("ObjectBehaviour")]
        void ObjectBehaviour(int behaviours);

        [FromIdlName("ColorHue")]
        void ColorHue(double min, double max);

        [FromIdlName("ColorSaturation")]
        void ColorSaturation(double min, double max);

        [FromIdlName("ColorValue")]
        void ColorValue(double min, double max);

        [FromIdlName("GrayscaleOnly")]
        void GrayscaleOnly();

        [FromIdlName("Position")]
        void Position(Figure fig);

        [FromIdlName("Velocity")]
        void Velocity(double min, double max);

        [FromIdlName("Direction")]
        void Direction(double alpha, double beta);

        [FromIdlName("Transition")]
        void Transition(Figure from, Figure _to);

        [FromIdlName("Transition2")]
        void Transition2(Figure from, Figure _to);

        /// <summary>
        /// A byte parameter maps to an IDL octet.
        /// </summary>
        [FromIdlName("LineCrossing")]
        void LineCrossing(Point a, Point b, byte direction);

        [FromIdlName("EventCount")]
        void EventCount(short min, short max);

        [FromIdlName("Duration")]
        void Duration(double dt);

        /// <summary>
        /// StringValue with WideChar(false) maps the return to a narrow IDL string rather than a
        /// wstring.
        /// </summary>
        [return: StringValue]
        [return: WideChar(false)]
        [FromIdlName("GetResult")]
        string GetResult();
    }
}
