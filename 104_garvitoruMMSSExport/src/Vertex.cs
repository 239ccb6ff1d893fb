/*
 * Holds a 2D point as floats X and Y, marshaled by IIOP.NET as a CORBA IDL struct, X first.
 */
namespace garvito.ru.MMSS.Export
{
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable, StructLayout(LayoutKind.Auto), IdlStruct, ExplicitSerializationOrdered, RepositoryID("IDL:garvito.ru/MMSS/Export/Vertex:1.0")]
    public struct Vertex : IIdlEntity
    {
        [ExplicitSerializationOrderNr(0)]
        public float X;
        [ExplicitSerializationOrderNr(1)]
        public float Y;
        /// <summary>
        /// Sets both coordinates; the default struct constructor instead leaves them zero.
        /// </summary>
        public Vertex(float X, float Y)
        {
            this.X = X;
            this.Y = Y;
        }
    }
}
