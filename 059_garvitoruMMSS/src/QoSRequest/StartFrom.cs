/*
 * Defines EStartFrom, a nested IDL enum of three start points valued 0 to 2. The StartFrom struct
 * carries one of these values as its only field, for UQoSRequest's start-from variant.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS.QoSRequest {
    #region Type StartFrom_package.EStartFrom
namespace StartFrom_package {
    /// <summary>
    /// The enum sits in namespace StartFrom_package, so code names it StartFrom_package.EStartFrom,
    /// as the field in StartFrom does.
    /// </summary>
    [Serializable]
    [IdlEnum]
    [RepositoryID("IDL:garvito.ru/MMSS/QoSRequest/StartFrom/EStartFrom:1.0")]
    public enum EStartFrom {
        NextKeyFrame,
        PrevKeyFrame,
        Preroll,
    }
}
    #endregion

    #region Type StartFrom
    [Serializable]
    [StructLayout(LayoutKind.Auto)]
    [IdlStruct]
    [RepositoryID("IDL:garvito.ru/MMSS/QoSRequest/StartFrom:1.0")]
    [ExplicitSerializationOrdered]
    public struct StartFrom : IIdlEntity {
        /// <summary>
        /// A default StartFrom holds NextKeyFrame, the enum value 0.
        /// </summary>
        [ExplicitSerializationOrderNr(0)]
        public StartFrom_package.EStartFrom from;
        public StartFrom(
            StartFrom_package.EStartFrom from)
        {
            this.from = from;
        }
    }
    #endregion
}
