/*
 * Holds an integer width and height, marshaled by IIOP.NET as a CORBA IDL struct with width sent
 * first.
 */
namespace garvito.ru.MMSS.Export
{
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable, StructLayout(LayoutKind.Auto), IdlStruct, ExplicitSerializationOrdered, RepositoryID("IDL:garvito.ru/MMSS/Export/Size:1.0")]
    public struct Size : IIdlEntity
    {
        [ExplicitSerializationOrderNr(0)]
        public int Width;
        [ExplicitSerializationOrderNr(1)]
        public int Height;
        /// <summary>
        /// Parameters shadow the fields, hence the this-qualified assignments.
        /// </summary>
        public Size(int Width, int Height)
        {
            this.Width = Width;
            this.Height = Height;
        }
    }
}
