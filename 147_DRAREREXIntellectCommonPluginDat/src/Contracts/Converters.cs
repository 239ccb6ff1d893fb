/*
 * Declares the shape of event, object, object type and person records, plus an internal contract
 * for turning an item into a table row described by column names and types.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.Intellect.CommonPluginDataSource.Contracts
{
    internal interface IConvertibleToDataRow
    {
        Dictionary<string, Type> GetColumnsDescription();
        object[] GetData();
    }

    public interface IEvent
    {
        string Action { get; }
        string Name { get; }
        string ObjectType { get; }
    }

    public interface IIntellectObject
    {
        string Id { get; }
        string ObjectType { get; }
        string Name { get; }
    }

    public interface IIntellectObjectType
    {
        string Type { get; }
        string Name { get; }
    }

    public interface IPerson
    {
        string Id { get; }
        string Name { get; }
        Guid Guid { get; }
        /// <summary>
        /// FullName is the only settable member among these contracts.
        /// </summary>
        string FullName { get; set; }
    }
}
