namespace garvito.ru.InfraServer.StructuredConfig {
  using Ch.Elca.Iiop;
  using Ch.Elca.Iiop.Idl;
  using Ch.Elca.Iiop.Marshalling;
  using Ch.Elca.Iiop.Services;
  using omg.org.CORBA;
  
  
  /// <summary>
  /// Server object whose settings a management client edits through a ConfigurationEditor it
  /// creates here.
  /// </summary>
  [InterfaceTypeAttribute(IdlTypeInterface.Interface)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/StructuredConfig/Configurable:1.0")]
  public interface Configurable : IIdlEntity {
    
    /// <summary>
    /// The editor works in the language given by langId, sent as a narrow string; an unrecognized
    /// id raises InvalidLangID.
    /// </summary>
    [ThrowsIdlExceptionAttribute(typeof(InvalidLangID))]
    [ThrowsIdlExceptionAttribute(typeof(Failure))]
    [FromIdlNameAttribute("CreateEditor")]
    ConfigurationEditor CreateEditor([StringValueAttribute()] [WideCharAttribute(false)] string langId);
    
    /// <summary>
    /// Commits the changes made through editor; an editor this object rejects raises
    /// XConfigurationEditorInvalid.
    /// </summary>
    [ThrowsIdlExceptionAttribute(typeof(Configurable_package.XConfigurationEditorInvalid))]
    [ThrowsIdlExceptionAttribute(typeof(Failure))]
    [FromIdlNameAttribute("Apply")]
    void Apply(ConfigurationEditor editor);
    
    /// <summary>
    /// Applies the named parameters at once, without an editor; isMeta marks parameters of the meta
    /// configuration.
    /// </summary>
    [ThrowsIdlExceptionAttribute(typeof(Failure))]
    [FromIdlNameAttribute("ApplyProperties")]
    void ApplyProperties([IdlSequenceAttribute(0L)] omg.org.CosTrading._Property[] props, bool isMeta);
    
    /// <summary>
    /// Returns every parameter to its default value; result is the object's report of what it did.
    /// </summary>
    [ThrowsIdlExceptionAttribute(typeof(Failure))]
    [FromIdlNameAttribute("ResetToDefaultProperties")]
    void ResetToDefaultProperties([StringValueAttribute()] [WideCharAttribute(false)] out string result);
  }
}
