/*
 * Builds a two-level selection tree from source descriptors: each descriptor is grouped under the
 * descriptor whose Path equals the first '/'-separated segment of its own Path. Parents hold
 * sorted child items, and each item carries a "selected" flag. The tree is built once in the
 * constructor and is then only enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.Plugin.Templating;

namespace DRAREREX.Reporting.AutoPlugin.Models
{
	public class SelectSourceDescriptorList : IEnumerable<SelectTreeItem2>
	{
		private readonly IEnumerable<SelectTreeItem2> _treeItems;

		public SelectSourceDescriptorList(string itemName, string groupName, IEnumerable<ISourceDescriptor> items, IEnumerable<string> selectedIds)
		{
			Guard.ArgumentNotNull(items, "items");

			IEnumerable<ISourceDescriptor> paths = items;

			// For example, a descriptor with Path "a/b" goes under the one with Path "a". First
			// throws if no such descriptor exists. The parent lands in its own group, is dropped
			// from its children by Id, yet still counts toward its selected flag.
			_treeItems = paths
				.GroupBy(
					s =>
					items
						.First(sd => sd.Path == s.Path.Split('/').First()),
					s => new SelectTreeItem2
					                  	{
						                  	text = s.Name,
											id = s.Id,
											state = new Dictionary<string, bool> { {"selected", isSelected(s, selectedIds)} }
					                  	},
					(path, children) =>
					new SelectTreeItem2
						{
							text = path.Name,
							id = path.Id,
							children = children
								.Where(c => c.id != path.Id)
								.Where(c => !string.IsNullOrWhiteSpace(path.Name))
								.OrderBy(c => c.text)
								.ToList(),
							state = new Dictionary<string, bool> {{"selected", isSelected(children, selectedIds)}}
						}
				)
				.Where(item => !string.IsNullOrWhiteSpace(item.text))
				.OrderBy(item => item.text)
				.ToList();
		}

		#region IEnumerable implementation

		public IEnumerator<SelectTreeItem2> GetEnumerator()
		{
			return _treeItems.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region private routines

		/// <summary>
		/// Returns false whenever selectedIds is null.
		/// </summary>
		private static bool isSelected(ISourceDescriptor item, IEnumerable<string> selectedIds)
		{
			return selectedIds != null && selectedIds.Any(id => id == item.Id);
		}

		/// <summary>
		/// Returns true only when every child in the group, including the parent's own entry, has
		/// "selected" set to true.
		/// </summary>
		private static bool isSelected(IEnumerable<SelectTreeItem2> children, IEnumerable<string> selectedIds)
		{
			bool isSelected;
			return selectedIds != null && children.All(item => item.state.TryGetValue("selected", out isSelected) && isSelected != false);
		}

		#endregion
	}
}
