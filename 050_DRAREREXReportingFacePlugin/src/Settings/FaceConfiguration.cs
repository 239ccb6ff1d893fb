namespace DRAREREX.Reporting.FacePlugin.Settings 
{ 
    using System.Runtime.Serialization; 
    using System.Xml.Serialization; 
    using DRAREREX.Reporting.FacePlugin.Models.Api; 
    using DRAREREX.Reporting.Plugin.Settings; 
 
    /// <summary> 
    /// Конфигурация плагина поиска лиц
    /// </summary>
    [DataContract]
    public class FaceConfiguration : PluginConfiguration
    { 
        /// <summary> 
        /// Адреса серверов детекции   
        /// </summary> 
        [DataMember]
        public Server[] Servers { get; set; }
    } 
} 
