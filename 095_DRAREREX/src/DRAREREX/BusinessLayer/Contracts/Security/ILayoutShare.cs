/*
 * One role's sharing setting for a layout. IsModified, SaveCopy and CancelChanges handle edits,
 * and Clone makes a copy.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using System;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface ILayoutShare : IEquatable<ILayoutShare>
    {
        IRole Role { get; }
        SharedRolesSettings Settings { get; set; }
        bool IsShared { get; set; }
        bool AllowEdit { get; }
        bool IsModified { get; set; }

        ILayoutShare Clone();

        void SaveCopy();

        void CancelChanges();
    }
}
