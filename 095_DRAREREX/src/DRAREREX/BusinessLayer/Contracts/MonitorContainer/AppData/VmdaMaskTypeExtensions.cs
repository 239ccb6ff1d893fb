using System;
using System.Reflection;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData
{
    /// <summary>
    /// Marks a mask type field with its channel count; fields without it count as DefaultValue,
    /// which is 1.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class Channels : Attribute
    {
        public static int DefaultValue = 1;

        public int Value { get; }

        public Channels(int value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// Marks a mask type field with its metadata byte count; fields without it count as
    /// DefaultValue, which is 0.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MetadataBytes : Attribute
    {
        public static int DefaultValue = 0;
        public int Value { get; }

        public MetadataBytes (int value)
        {
            Value = value;
        }
    }

    public static class VmdaMaskTypeExtensions
    {
        /// <summary>
        /// Returns (channels, metadata bytes) read from the attributes on the enum field. A value
        /// with no named field gives a null name and reads as the defaults.
        /// </summary>
        public static (int, int) GetBufferFormat(this VmdaMaskType enumValue)
        {
            var enumType = enumValue.GetType();
            var enumName = enumType.GetEnumName(enumValue);
            var enumMemberInfo = enumName == null ? null : enumType.GetField(enumName);

            // Missing attributes fall back to the defaults, so an unmarked type reads as (1, 0).
            return (enumMemberInfo?.GetCustomAttribute<Channels>()?.Value ?? Channels.DefaultValue,
                enumMemberInfo?.GetCustomAttribute<MetadataBytes>()?.Value ?? MetadataBytes.DefaultValue);
        }
    }
}
