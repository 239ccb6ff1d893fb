/*
 * Holds an RGBA color as four floats, marshaled by IIOP.NET as a CORBA IDL struct in the order
 * red, green, blue, alpha.
 */
namespace garvito.ru.MMSS.Export
{
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable, StructLayout(LayoutKind.Auto), IdlStruct, ExplicitSerializationOrdered, RepositoryID("IDL:garvito.ru/MMSS/Export/ColorInfo:1.0")]
    public struct ColorInfo : IIdlEntity
    {
        /// <summary>
        /// Wire position comes from these order numbers, since Auto layout leaves memory order
        /// unfixed.
        /// </summary>
        [ExplicitSerializationOrderNr(0)]
        public float Red;
        [ExplicitSerializationOrderNr(1)]
        public float Green;
        [ExplicitSerializationOrderNr(2)]
        public float Blue;
        [ExplicitSerializationOrderNr(3)]
        public float Alpha;
        public ColorInfo(float Red, float Green, float Blue, float Alpha)
        {
            this.Red = Red;
            this.Green = Green;
            this.Blue = Blue;
            this.Alpha = Alpha;
        }
    }
}
