using System;
using System.Text.RegularExpressions;

namespace DRAREREX.Framework.UI.OEM
{
    /// <summary>
    /// Every setting is a compile-time constant or a computed property, and the class keeps no
    /// state. Consumers in other assemblies copy const values into their own code when they are
    /// built, so changing one of these constants only takes effect once those assemblies are
    /// rebuilt.
    /// </summary>
    public static class OemParameters
    {
        /// <summary>
        /// Like every const here, this string is copied into each assembly that reads it, so a
        /// changed value only appears after those assemblies are rebuilt.
        /// </summary>
        public const string ProductVersion = "5.7.0.37";
        public const string CompanyName = "DRAREREX";
        /// <summary>
        /// FilepathSafeProductName and OemSpecialVendors.IsProductIntellectX are both derived from
        /// this value, so renaming the product changes file names and the product check together.
        /// </summary>
        public const string ProductName = "IntellectX";
        public const string OldProductName = "IntellectX";
        public const string MainProgramName = "IntellectX";
        public const string CompanyShortName = "Obvetix";
        public const string Copyright = "Copyright DRAREREX 2026";
        public const string SupportUrl = "https://support.vendor.example/";
        public const string NgpHostServiceName = "DRAREREX_Host_Service";
        public const string BaseProduct = "None";
        /// <summary>
        /// Compile-time switch for the installer; because it is const, the branches it disables are
        /// fixed when the reading code is built.
        /// </summary>
        public const bool GuardantInstall = true;
        public const bool PluginPackInstall = false;
        public const int FormMinWidth = 1024;

        public const int FormMinHeight = 720;

        /// <summary>
        /// Разрешить бесплатную активацию лицензии
        /// </summary>
        public const bool FreeActivationSupport = true;


        /// <summary>
        /// Поддержка лицензии "Старт"
        /// </summary>
        public const bool LicenseStartSupport = true;

        /// <summary>
        /// Поддержка лицензии "Про"
        /// </summary>
        public const bool LicenseProSupport = true;

        /// <summary>
        /// Поддержка лицензии "Энтерпрайз"
        /// </summary>
        public const bool LicenseEnterpriseSupport = true;

        /// <summary>
        /// Максимальное время буферизации
        /// </summary>
        public const uint MaxCameraBufferingTime = 30;

        /// <summary>
        /// These license type strings are compared or shown by other code, so keep each one
        /// distinct from the others wherever they are meant to tell types apart.
        /// </summary>
        public const string LicenseTypeStart = "";
        public const string LicenseDemoStatus = "";
        public const string LicenseTypeDemo = "";
        public const string LicenseTypePro = "";
        public const string LicenseTypeEnterprise = "";
        public const string LicenseTypeFree = "";
        public const string LicenseTypeUnified = "";

        /// <summary>
        /// Название продукта для быстрой локализации текста о лицензии
        /// </summary>
        public const string ProductNameSpecialLocalization = "";

        /// <summary>
        /// Strips every character that is not a word character or a hyphen, so the name can be used
        /// in file and folder names. For example, "Intellect X.Pro" becomes "IntellectXPro". A new
        /// Regex.Replace runs on every read, so cache the result in hot paths.
        /// </summary>
        public static string FilepathSafeProductName => Regex.Replace(ProductName, @"[^-\w]", "");

        public const string ObvetixSaleUrl = "sale.vendor.example";
        public const string SaleWsdlUrl = "https://sale.vendor.example/sale/soap/saleSoapService?wsdl";

        /// <summary>
        /// Игнорировать ошибки привышения кол-ва камер разрешенных лицензией
        /// </summary>
        public const bool IgnoreLicenseRestrictionViolationNotifications = false;

        /// <summary>
        /// Индентификатор генератора лицензии
        /// </summary>
        public const int GeneratorID = 0;

        public const string ObvetixCloudName = "DRAREREX Cloud";
        public const bool IsCloudAvailable = true;
        public const string ObvetixCloudLink = "https://cloud.vendor.example";

        /// <summary>
        /// Координаты камер на карте по умолчанию
        /// </summary>
        public const double DefaultMapLongitude = 37.625343;

        /// <summary>
        /// Latitude goes with DefaultMapLongitude above; keep the two as one pair of decimal
        /// degrees.
        /// </summary>
        public const double DefaultMapLatitude = 55.752508;

        /// <summary>
        /// Масштаб карты по умолчанию
        /// </summary>
        public const int DefaultMapZoom = 12;

        /// <summary>
        /// Размещать на диске машину документацию
        /// </summary>
        public const bool DistributeDocumentation = true;

        /// <summary>
        /// The default root credentials and the labels shown for them are separate constants, so
        /// changing one does not change the others.
        /// </summary>
        public const string DefaultRootLogin = "root";
        public const string DefaultRootPassword = "root";
        public const string RootLoginLabel = "root";
        public const string RootPasswordLabel = "root";

        /// <summary>
        /// Список производителей оборудования, которые скрываются в окне настроек видеокамер
        /// </summary>
        public const string ExcludeDriverVendorsByName = "";

        /// <summary>
        /// Список моделей оборудования, которые скрываются в окне настроек видеокамер 
        /// </summary>
        public const string ExcludeDriverModelsByName = "";

        /// <summary>
        /// Список производителей оборудования, которые отображаются в окне настроек видеокамер
        /// </summary>
        public const string IncludeDriverVendorsByName = "";

        /// <summary>
        /// Список моделей оборудования, которые отображаются в окне настроек видеокамер 
        /// </summary>
        public const string IncludeDriverModelsByName = "";

        /// <summary>
        /// The list settings below are single strings with entries separated by semicolons, and the
        /// array properties further down split them.
        /// </summary>
        public const string IncludeOnlyThisMacroRules = "";
        public const string ExcludeDeviceTypeByName = "";
        public const string InfoRefFileName = "";
        public const string ExcludeDetectorsByName = "";
        public const string ExcludeDevicePropertiesByDisplayName = "";
        public const string ExcludeSystemIntegrityBlockingPolicyItemByName = "";

        /// <summary>
        /// RemoveEmptyEntries drops blanks produced by doubled or trailing semicolons, such as
        /// "a;;b;". Entries are not trimmed, so "a; b" yields " b" with its leading space. Each
        /// read splits the string again and returns a new array.
        /// </summary>
        public static string[] ExcludeDetectors => ExcludeDetectorsByName.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        public static string[] ExcludedDeviceTypeName => ExcludeDeviceTypeByName.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        public static string[] ExcludeDeviceProperties => ExcludeDevicePropertiesByDisplayName.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        public static string[] ExcludeSystemIntegrityBlockingPolicyItem => ExcludeSystemIntegrityBlockingPolicyItemByName.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
    }
}
