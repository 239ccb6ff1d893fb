/*
 * Holds a rectangle as four float edges, marshaled by IIOP.NET as a CORBA IDL struct in the order
 * left, top, right, bottom.
 */
namespace garvito.ru.MMSS.Export
{
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    /// <summary>
    /// The repository ID names this IDL type to CORBA peers, so it must stay equal to theirs.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Auto), IdlStruct, ExplicitSerializationOrdered, RepositoryID("IDL:garvito.ru/MMSS/Export/ViewArea:1.0")]
    public struct ViewArea : IIdlEntity
    {
        [ExplicitSerializationOrderNr(0)]
        public float Left;
        [ExplicitSerializationOrderNr(1)]
        public float Top;
        [ExplicitSerializationOrderNr(2)]
        public float Right;
        [ExplicitSerializationOrderNr(3)]
        public float Bottom;
        public ViewArea(float Left, float Top, float Right, float Bottom)
        {
            this.Left = Left;
            this.Top = Top;
            this.Right = Right;
            this.Bottom = Bottom;
        }
    }
}
