/*
 * IDL enum marshalled by ordinal, EIFSum 0 through EIFMedian 4; reordering changes wire values.
 */
using System;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.vmda.Schema
{
    [Serializable]
    [IdlEnum]
    [RepositoryID("IDL:garvito.ru/vmda/Schema/EIntegralFunction:1.0")]
    public enum EIntegralFunction
    {
        EIFSum,
        EIFAverage,
        EIFMin,
        EIFMax,
        EIFMedian
    }
}
