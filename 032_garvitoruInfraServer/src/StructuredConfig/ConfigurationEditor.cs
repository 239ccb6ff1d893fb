/*
 * Remote CORBA editor interface for a structured configuration, mapped from IDL through IIOP.NET
 * attributes; the Configurable interface creates one per language ID and later takes it back in
 * Apply. Callers can read property names, categories, descriptions and values, change values, load
 * or save the whole configuration as a blob iterator, and finally call Destroy.
 */
namespace garvito.ru.InfraServer.StructuredConfig {
  using Ch.Elca.Iiop;
  using Ch.Elca.Iiop.Idl;
  using Ch.Elca.Iiop.Marshalling;
  using Ch.Elca.Iiop.Services;
  using omg.org.CosNaming;
  using omg.org.CosTrading;
  using omg.org.CORBA;
  
  
  /// <summary>
  /// The repository ID names this interface on the wire, so it must match the IDL type ID that
  /// peers use.
  /// </summary>
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/StructuredConfig/ConfigurationEditor:1.0")]
  [InterfaceTypeAttribute(IdlTypeInterface.Interface)]
  public interface ConfigurationEditor : IIdlEntity {
    
    /// <summary>
    /// Names come back as narrow, not wide, strings.
    /// </summary>
    [return: StringValueAttribute()]
    [return: WideCharAttribute(false)]
    [return: IdlSequenceAttribute(0)]
    [FromIdlNameAttribute("GetPropNames")]
    string[] GetPropNames();
    
    [FromIdlNameAttribute("GetCategories")]
    [return: IdlSequenceAttribute(0)]
    CategoryDesc[] GetCategories();
    
    /// <summary>
    /// XInvalidProperty is the only user exception declared for this lookup.
    /// </summary>
    [ThrowsIdlExceptionAttribute(typeof(ConfigurationEditor_package.XInvalidProperty))]
    [FromIdlNameAttribute("GetPropDesc")]
    [return: IdlSequenceAttribute(0)]
    PropertyDesc[] GetPropDesc([StringValueAttribute()] [IdlSequenceAttribute(0)] [WideCharAttribute(false)] string[] names);
    
    [ThrowsIdlExceptionAttribute(typeof(ConfigurationEditor_package.XInvalidProperty))]
    [FromIdlNameAttribute("GetProperties")]
    [return: IdlSequenceAttribute(0)]
    _Property[] GetProperties([StringValueAttribute()] [IdlSequenceAttribute(0)] [WideCharAttribute(false)] string[] names);
    
    [ThrowsIdlExceptionAttribute(typeof(ConfigurationEditor_package.XInvalidProperty))]
    [ThrowsIdlExceptionAttribute(typeof(ConfigurationEditor_package.XInvalidConfiguration))]
    [FromIdlNameAttribute("SetProperties")]
    void SetProperties([IdlSequenceAttribute(0)] _Property[] props);
    
    [ThrowsIdlExceptionAttribute(typeof(ConfigurationEditor_package.XInvalidConfigurationFormat))]
    [ThrowsIdlExceptionAttribute(typeof(ConfigurationEditor_package.XInvalidConfiguration))]
    [FromIdlNameAttribute("Load")]
    void Load(BlobIterator config);
    
    /// <summary>
    /// Besides the blob, Save returns trading offers and dependencies as CosNaming names, where
    /// each name is a NameComponent sequence, so two sequence attributes mark the two nesting
    /// levels.
    /// </summary>
    [FromIdlNameAttribute("Save")]
    void Save(out BlobIterator config, [IdlSequenceAttribute(0)] out OfferInfo[] offers, [IdlSequenceAttribute(1)] [IdlSequenceAttribute(0)] out NameComponent[][] dependencies);
    
    [FromIdlNameAttribute("Destroy")]
    void Destroy();
  }
}
