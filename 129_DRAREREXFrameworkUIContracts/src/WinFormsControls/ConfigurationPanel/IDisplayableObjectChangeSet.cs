/*
 * A sorted DynamicData change set of displayable objects keyed by Guid, tagged with a ParentId.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System;

    using DynamicData;

    public interface IDisplayableObjectChangeSet : ISortedChangeSet<IDisplayableObject, Guid>
    {
        Guid ParentId { get; }
    }
}
