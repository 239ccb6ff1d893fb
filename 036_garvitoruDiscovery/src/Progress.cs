/*
 * Holds an IDL discriminated union over EProgress, carried through IIOP and through .NET
 * serialization. Each of the four covered discriminators selects one private member: a bool, an
 * int or one of two longs. A setter stores its value and switches the discriminator. A getter
 * returns its member only when the struct is initialized and the discriminator matches, and
 * otherwise throws BAD_OPERATION. Serialization writes and reads only the flag, the discriminator
 * and the active member.
 */
using System;

namespace garvito.ru.Discovery {
[Ch.Elca.Iiop.Idl.IdlUnionAttribute()]
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Discovery/Progress:1.0")]
[System.Serializable()]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
public struct Progress : Ch.Elca.Iiop.Idl.IIdlEntity, System.Runtime.Serialization.ISerializable {

#region Helper methods for ensure valid state during marshalling/unmarshalling
    /// <summary>
    /// Stays false in a default-constructed struct until a setter or SetDefault runs, and every
    /// getter throws while it is false.
    /// </summary>
    private bool m_initalized;
    
    public bool IsInitalized {
        get {
            return m_initalized;
        }
    }

#endregion    
#region Reflection information cache
    /// <summary>
    /// Cached type that GetFieldForDiscriminator uses for its reflection lookups of the private
    /// member fields.
    /// </summary>
    public static System.Type s_type = typeof(garvito.ru.Discovery.Progress);

    /// <summary>
    /// Has meaning only while m_initalized is true, and decides which of the four member fields
    /// holds the current value.
    /// </summary>
    private garvito.ru.Discovery.EProgress m_discriminator;

    public garvito.ru.Discovery.EProgress Discriminator {
        get {
            return m_discriminator;
        }
    }

    /// <summary>
    /// Lists the four EProgress values that have a member of their own; any other value belongs to
    /// the default branch that SetDefault selects.
    /// </summary>
    private static object[] GetCoveredDiscrValues() {
        object[] coveredValues = new object[4];
        coveredValues[0] = garvito.ru.Discovery.EProgress.EP_NEVER_RAN;
        coveredValues[1] = garvito.ru.Discovery.EProgress.EP_RUNNING;
        coveredValues[2] = garvito.ru.Discovery.EProgress.EP_COMPLETED;
        coveredValues[3] = garvito.ru.Discovery.EProgress.EP_INTERRUPTED;
        return coveredValues;
    }

#endregion

#region Union Accessor methods
    /// <summary>
    /// Member fields keep stale values after the discriminator moves on, and only the getter that
    /// matches the discriminator can read them.
    /// </summary>
    private bool m_never;

    public bool Getnever() {
        // Both checks throw BAD_OPERATION with minor code 34 and Completed_MayBe, and every getter
        // repeats this pattern.
        if (m_initalized != true) {
            throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        if (m_discriminator != garvito.ru.Discovery.EProgress.EP_NEVER_RAN) {
            throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        return m_never;
    }

    public void Setnever(bool val) {
        m_initalized = true;
        m_never = val; 
        m_discriminator = garvito.ru.Discovery.EProgress.EP_NEVER_RAN;
    }

    private int m_promille;

    public int Getpromille() {
        if (m_initalized != true) {
            throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        if (m_discriminator != garvito.ru.Discovery.EProgress.EP_RUNNING) {
            throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        return m_promille;
    }

    /// <summary>
    /// Setting a member switches the union case. For example, after Setpromille(250), Getpromille
    /// returns 250. A later Setcompleted(7) makes Getpromille throw, even though m_promille still
    /// holds 250.
    /// </summary>
    public void Setpromille(int val) {
        m_initalized = true;
        m_promille = val; 
        m_discriminator = garvito.ru.Discovery.EProgress.EP_RUNNING;
    }

    private long m_completed;

    public long Getcompleted() {
        if (m_initalized != true) {
            throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        if (m_discriminator != garvito.ru.Discovery.EProgress.EP_COMPLETED) {
            throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        return m_completed;
    }

    public void Setcompleted(long val) {
        m_initalized = true;
        m_completed = val; 
        m_discriminator = garvito.ru.Discovery.EProgress.EP_COMPLETED;
    }

    private long m_interrupted;

    public long Getinterrupted() {
        if (m_initalized != true) {
            throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        if (m_discriminator != garvito.ru.Discovery.EProgress.EP_INTERRUPTED) {
            throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        return m_interrupted;
    }

    public void Setinterrupted(long val) {
        m_initalized = true;
        m_interrupted = val; 
        m_discriminator = garvito.ru.Discovery.EProgress.EP_INTERRUPTED;
    }

#endregion
    /// <summary>
    /// Selects the default branch, which has no member. The flag and discriminator are assigned
    /// first. If discrVal equals any of the four covered values, the method then throws BAD_PARAM,
    /// so only uncovered values return normally.
    /// </summary>
    public void SetDefault(garvito.ru.Discovery.EProgress discrVal) {
        m_initalized = true;
        m_discriminator = discrVal;
        if ((m_discriminator != garvito.ru.Discovery.EProgress.EP_NEVER_RAN) && (m_discriminator != garvito.ru.Discovery.EProgress.EP_RUNNING) && (m_discriminator != garvito.ru.Discovery.EProgress.EP_COMPLETED) && (m_discriminator != garvito.ru.Discovery.EProgress.EP_INTERRUPTED)) {
            return ;
        } else {
            throw new omg.org.CORBA.BAD_PARAM(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
    }

    /// <summary>
    /// Finds the private instance field for a covered discriminator by its name through reflection,
    /// so these strings must match the field declarations. Any uncovered value returns null.
    /// </summary>
    private static System.Reflection.FieldInfo GetFieldForDiscriminator(garvito.ru.Discovery.EProgress discrVal) {
        switch (discrVal) {
            case garvito.ru.Discovery.EProgress.EP_NEVER_RAN : return s_type.GetField("m_never", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            case garvito.ru.Discovery.EProgress.EP_RUNNING : return s_type.GetField("m_promille", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            case garvito.ru.Discovery.EProgress.EP_COMPLETED : return s_type.GetField("m_completed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            case garvito.ru.Discovery.EProgress.EP_INTERRUPTED : return s_type.GetField("m_interrupted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            default : break;
        }
        return null; // nothing matched
    }

    /// <summary>
    /// The union has no default member, so this returns null.
    /// </summary>
    private static System.Reflection.FieldInfo GetDefaultField() {
        return null;
    }

    /// <summary>
    /// Always writes m_initalized, and when it is true also adds the discriminator and the field of
    /// the active case only. A default-branch discriminator writes no member, and an uninitialized
    /// struct writes only the flag.
    /// </summary>
    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
        info.AddValue("m_initalized", m_initalized, typeof(bool));
        if (IsInitalized) { 
            info.AddValue("m_discriminator", m_discriminator, typeof(garvito.ru.Discovery.EProgress));
            if (m_discriminator == EProgress.EP_NEVER_RAN) {
                info.AddValue("m_never", m_never, typeof(bool));
            } else {
                if (m_discriminator == EProgress.EP_RUNNING) {
                    info.AddValue("m_promille", m_promille, typeof(int));
                } else {
                    if (m_discriminator == EProgress.EP_COMPLETED) {
                        info.AddValue("m_completed", m_completed, typeof(long));
                    } else {
                        if (m_discriminator == EProgress.EP_INTERRUPTED) {
                            info.AddValue("m_interrupted", m_interrupted, typeof(long));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads back with the same keys and the same branch order as GetObjectData, so the same case
    /// is restored. Fields of inactive cases stay at their zero defaults.
    /// </summary>
    private Progress(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
        m_initalized = (bool)info.GetValue("m_initalized", typeof(bool));
        if (IsInitalized) { 
            m_discriminator = (garvito.ru.Discovery.EProgress)info.GetValue("m_discriminator", typeof(garvito.ru.Discovery.EProgress));
            if (m_discriminator == EProgress.EP_NEVER_RAN) {
                m_never = (bool)info.GetValue("m_never", typeof(bool));
            } else {
                if (m_discriminator == EProgress.EP_RUNNING) {
                    m_promille = (int)info.GetValue("m_promille", typeof(int));
                } else {
                    if (m_discriminator == EProgress.EP_COMPLETED) {
                        m_completed = (long)info.GetValue("m_completed", typeof(long));
                    } else {
                        if (m_discriminator == EProgress.EP_INTERRUPTED) {
                            m_interrupted = (long)info.GetValue("m_interrupted", typeof(long));
                        }
                    }
                }
            }
        }
    }
}
}
