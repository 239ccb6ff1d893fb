/*
 * Read-only description of one configurable unit property: its name and CLR type, default value,
 * localization key, optional range and enumerated values, and flags marking it read-only,
 * reboot-requiring, a directory or file path, ancillary, generic or an event.
 */
using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public interface IUnitProperty
    {
        string Name { get; }

        Type PropertyType { get; }

        object DefaultValue { get; }

        bool HasDefaultValue { get; }

        bool IsReadOnly { get; }

        bool IsRequiredReboot { get; }

        string LocalizationKey { get; }

        Range Range { get; }

        bool HasRange { get; }

        PropertyValue[] Values { get; }

        object[] LocalizedValues { get; }

        ValueEnum ValueEnum { get; }

        bool HasValueEnum { get; }

        bool IsDirectoryPath { get; }

        bool IsFilePath { get; }

        bool IsAncillary { get; }

        bool IsGeneric { get; }

        bool IsEvent { get; }

        string EventId { get; }

        string EventType { get; }
    }
}
