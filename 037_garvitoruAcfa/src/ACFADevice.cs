/*
 * Declares the remote CORBA interface of a device service, which IIOP.NET binds to the IDL
 * repository ID given below so that clients and servers agree on operation names and signatures.
 * Every parameter travels as an IDL string. Each operation reports back through a bool return, out
 * strings, or both. All structured data therefore passes as text that this interface does not
 * interpret.
 */
using Ch.Elca.Iiop.Idl;
using omg.org;

namespace garvito.ru.Acfa {
  /// <remarks>
  /// IDL:garvito.ru/Acfa/ACFADevice:1.0
  /// </remarks>
  [Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface),
	Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Acfa/ACFADevice:1.0")]
  public interface ACFADevice : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// FromIdlNameAttribute fixes the IDL operation name used on the wire. Renaming the C# method
    /// alone keeps calls compatible, but changing the attribute string breaks peers that call by
    /// the IDL name.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("SetLanguage")]
    void SetLanguage([StringValue, WideChar(false)] string language);
    /// <summary>
    /// StringValue with WideChar(false) maps a parameter to a narrow IDL string rather than a
    /// wstring.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetSupportedDevices")]
    void GetSupportedDevices([StringValue, WideChar(false)] out string devices);
    /// <summary>
    /// Operations with both a bool return and an out string give a success flag plus text. A C#
    /// implementation must still assign the out string on every normal return path.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetDeviceDescription")]
    bool GetDeviceDescription([StringValue, WideChar(false)] string model, [StringValue, WideChar(false)] out string device);
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CreateDevice")]
    bool CreateDevice([StringValue, WideChar(false)] string traits, [StringValue, WideChar(false)] string driverConnectionInfo);
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CreateUnits")]
    bool CreateUnits([StringValue, WideChar(false)] string parentUid, [StringValue, WideChar(false)] string traits);
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetConfig")]
    bool GetConfig([StringValue, WideChar(false)] string unitUid, [StringValue, WideChar(false)] out string config);
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("DestroyObject")]
    bool DestroyObject([StringValue, WideChar(false)] string units);
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("AcquireMapActions")]
    void AcquireMapActions([StringValue, WideChar(false)] string units, [StringValue, WideChar(false)] out string actions);
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("PerformAction")]
    void PerformAction([StringValue, WideChar(false)] string action, [StringValue, WideChar(false)] out string traits);
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ApplySettings")]
    bool ApplySettings([StringValue, WideChar(false)] string settings);
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("AcquireSettings")]
    void AcquireSettings([StringValue, WideChar(false)] string unitUid, [StringValue, WideChar(false)] out string traits);
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("AcquireUnitFactory")]
    void AcquireUnitFactory([StringValue, WideChar(false)] string unitUid, [StringValue, WideChar(false)] out string traits);
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetFile")]
    void GetFile([StringValue, WideChar(false)] string fileID, [StringValue, WideChar(false)] out string @file);
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetVisualisations")]
    void GetVisualisations([StringValue, WideChar(false)] string unitUid, [StringValue, WideChar(false)] out string traits);
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetEventsAndStates")]
    void GetEventsAndStates([StringValue, WideChar(false)] string unitUid, [StringValue, WideChar(false)] out string traits);
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("TestEvent")]
    void TestEvent([StringValue, WideChar(false)] string unit, [StringValue, WideChar(false)] out string traits);
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("LoadConfigCalledFromBL")]
    bool LoadConfigCalledFromBL([StringValue, WideChar(false)] string uid);
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetUnitStates")]
    void GetUnitStates([StringValue, WideChar(false)] string uid, [StringValue, WideChar(false)] out string states);
    /// <summary>
    /// Has neither a return value nor an out parameter, so the caller gets no result value back.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("DestroyObjectFromBL")]
    void DestroyObjectFromBL([StringValue, WideChar(false)] string uid);
  }
}
