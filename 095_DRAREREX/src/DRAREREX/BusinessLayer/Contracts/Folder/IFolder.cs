using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using Norvivio.Bl.Groups;
using DynamicData.Kernel;

namespace DRAREREX.BusinessLayer.Contracts.Folder;

/// <summary>
/// A group of devices forming a tree. Equality compares folders, and Dispose releases the folder.
/// </summary>
public partial interface IFolder : IFriendlyNamedObject, IEquatable<IFolder>, IDisposable
{
  /// <summary>
  /// Returns the domain specific group identifier.
  /// </summary>
  string Key { get; }

  /// <summary>
  /// Returns the global group identifier.
  /// </summary>
  string Id { get; }

  /// <summary>
  /// Gets the group name.
  /// </summary>
  string Name { get; }

  /// <summary>
  /// Gets its description.
  /// </summary>
  string Description { get; }

  /// <summary>
  /// Whether this is root group.
  /// </summary>
  bool IsRoot { get; }

  /// <summary>
  /// Gets the parent group if exists. Otherwise empty.
  /// </summary>
  /// <remarks>
  /// This data context provider allows you change parent of this group from item context menu.
  /// </remarks>
  Optional<IFolder> Parent { get; set; }

  /// <summary>
  /// Whether it has subgroups.
  /// </summary>
  bool HasChildren { get; }

  /// <summary>
  /// The underlying domain group.
  /// </summary>
  Group Group { get; }

  /// <summary>
  /// Domain of the group. Key is unique only inside this domain, while Id is global.
  /// </summary>
  string Domain { get; }

  /// <summary>
  /// All nested subgroups.
  /// </summary>
  IEnumerable<IFolder> Folders { get; }

  /// <summary>
  /// Deep traversal.
  /// </summary>
  IEnumerable<IFolder> Traverse();
}
