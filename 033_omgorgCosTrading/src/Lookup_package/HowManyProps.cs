/*
 * IDL enum with three values; member order sets wire ordinals none 0, some 1, all 2.
 */
using System;
using Ch.Elca.Iiop.Idl;

namespace omg.org.CosTrading.Lookup_package {

  [IdlEnumAttribute()]
  [Serializable] [RepositoryID("IDL:omg.org/CosTrading/Lookup/HowManyProps:1.0")]
  public enum HowManyProps {
    none,
    some,
    all
  } // enum HowManyProps 
}
