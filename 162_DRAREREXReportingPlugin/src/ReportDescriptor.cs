/*
 * Describes one report type. It reads the name, display-name key, optional legacy Guid, scheduling
 * flag and resource type from the type's ReportMetadataAttribute, and reads the allowed roles from
 * AllowRoleAttribute. The display name is resolved through ResourceHelper each time it is read
 * rather than stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.Plugin.Attributes;

namespace DRAREREX.Reporting.Plugin
{
    public class ReportDescriptor: IReportDescriptor
    {
        private string _displayNameKey;

        public ReportDescriptor()
        {
        }

        public ReportDescriptor(Type report)
        {
            ReportType = report;
            // Only the key is stored here and it is resolved on each read, so ResourceType being
            // assigned a few lines later still takes effect.
            DisplayName = GetReportMetadataAttribute(ReportType).DisplayName;
            Name = GetReportMetadataAttribute(report).Name;
            // A missing or empty Guid gives Guid.Empty, and a non-empty string that isn't a valid
            // Guid makes this constructor throw.
            Guid = !String.IsNullOrEmpty(GetReportMetadataAttribute(report).Guid)
                       ? new Guid(GetReportMetadataAttribute(report).Guid)
                       : Guid.Empty;
            IsSheduler = !GetReportMetadataAttribute(report).NoSheduler;
            ResourceType = GetReportMetadataAttribute(report).ResourceType;
        }

        public string Name { get; set; }

        [Obsolete("It's used for converting old ReportSystem DB to 2.4 version format.")]
        public Guid Guid { get; set; }

        public Type ReportType { get; set; }
        
        public string DisplayName
        {
            get
            {
                return ResourceHelper.GetResourceLookup(ResourceType, _displayNameKey);
            }
            set { _displayNameKey = value; }
        }

        public Type ResourceType { get; set; }

        public IEnumerable<string> AllowRoles
        {
            get
            {
                // The inherit flag is set, so attributes on base classes can also count, and a
                // type with none yields an empty sequence.
                return ReportType.GetCustomAttributes(typeof (AllowRoleAttribute), true).ToList().Cast<AllowRoleAttribute>().Select(
                d => d.Name).ToArray();
            }
        }

        public static ReportMetadataAttribute GetReportMetadataAttribute(Type type)
        {
            Guard.ArgumentNotNull(type, "type");
            var result = Attribute.GetCustomAttribute(type, typeof(ReportMetadataAttribute)) as ReportMetadataAttribute;
            // Without the attribute, a class named SalesReport gets "SalesReport" as both Name and
            // DisplayName, with other properties left at their defaults.
            if (result == null)
            {
                result = new ReportMetadataAttribute
                         {
                             Name = type.Name,
                             DisplayName = type.Name
                         };
            }
            return result;
        }

        public bool IsSheduler { get; set; }
    }
}
