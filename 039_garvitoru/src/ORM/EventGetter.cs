namespace garvito.ru.ORM {


///<summary>IDL-interface, generated via IDL-CS mapping.</summary>
[global::Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/EventGetter:1.0")]
public interface EventGetter : global::Ch.Elca.Iiop.Idl.IIdlEntity {
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("PassEvents")]
 void PassEvents([Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)] garvito.ru.ORM.JsonEvent[] seq);
}
}
