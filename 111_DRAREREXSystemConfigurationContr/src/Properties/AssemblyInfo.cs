using System.Runtime.CompilerServices;

// The configuration tests reach the tabs' internal tree builders (e.g. the macros tab's DomainMacrosBuilder).
[assembly: InternalsVisibleTo("ConfigurationControllers.Tests")]
