using System;
namespace DRAREREX.Reporting.Plugin.Licensing
{
    /// <summary>
    /// Атрибут для задания лицензируемости плагинов
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class LicenseAttribute : Attribute
    {
        /// <summary>
        /// Name used to mark a plugin class as licensed.
        /// </summary>
        public String IntellectName { get; set; }
    }
}
