namespace garvito.ru.ORM {


///<summary>IDL-interface, generated via IDL-CS mapping.</summary>
[global::Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/GlobalTrackProfileProvider:1.0")]
public interface GlobalTrackProfileProvider : global::Ch.Elca.Iiop.Idl.IIdlEntity {
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetGlobalTrackProfiles")]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.ORM.GlobalTrackProfile[] GetGlobalTrackProfiles();
}
}
