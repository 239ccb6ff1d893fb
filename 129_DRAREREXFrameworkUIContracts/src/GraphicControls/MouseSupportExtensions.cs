using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.FocusManagement;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public static class MouseSupportExtensions
	{
		/// <summary>
		/// Descends through the first direct child at each level, converting the point into that
		/// child's coordinates. Returns the deepest hit, or null when no child is under the point.
		/// </summary>
		public static IMouseSupport GetChildAtPoint(this IMouseSupport control, Point point)
		{
			var child = control.GetDirectChildren(point).FirstOrDefault();
			return (child?.GetChildAtPoint(child.ParentPointToClient(point)) ?? child);
		}

		/// <summary>
		/// Returns every matching descendant under the point, deepest first, with each child after
		/// its own descendants. The predicate is applied at every level.
		/// </summary>
		public static IEnumerable<IMouseSupport> GetChildrenAtPoint(this IMouseSupport control, Point point, Func<IGraphicControl, bool> predicate = null)
		{
			return control.GetDirectChildren(point, predicate).SelectMany(child => GetChildrenAtPoint(child, child.ParentPointToClient(point), predicate)
				.Concat(new[] { child }));
		}

		/// <summary>
		/// Проверяет, есть ли указанный элемент среди своих родителей.
		/// </summary>
		/// <param name="control"></param>
		/// <param name="parent"></param>
		/// <param name="includeSelf"></param>
		/// <returns>true, если родитель найден</returns>
		public static bool IsAncestor(this IMouseSupport control, IMouseSupport parent, bool includeSelf = false)
		{
			return control.FindAncestor(obj => obj == parent, includeSelf) != null;
		}

		/// <summary>
		/// Ищет родителя по типу в своих родителях.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="control"></param>
		/// <param name="includeSelf"></param>
		/// <returns>Найденный родитель или null, если такой не найден</returns>
		public static T FindAncestor<T>(this IMouseSupport control, bool includeSelf = false) where T:class,IMouseSupport
		{
			return control.FindAncestor(obj => obj is T, includeSelf) as T;
		}

		/// <summary>
		/// Walks ParentObject upward, and with includeSelf false the control itself is skipped.
		/// Returns null when no ancestor matches.
		/// </summary>
		public static IMouseSupport FindAncestor(this IMouseSupport control, Predicate<IMouseSupport> condition, bool includeSelf)
		{
			if (includeSelf && condition(control)) return control;
			var parent = control?.ParentObject;
			return parent?.FindAncestor(condition, true);
		}

		/// <summary>
		/// A graphic control asks for its own root pane. Other controls walk CoordinateParent and
		/// give null when the chain ends without one.
		/// </summary>
		public static IBaseRootPane SearchRootPane(this IMouseSupport control)
		{
			return control is IGraphicControl graphicControl ? graphicControl.GetRootPane() : control?.CoordinateParent?.SearchRootPane();
		}

		/// <summary>
		/// The root pane is invalidated so the shown cursor updates. Without a root the cursor is
		/// only stored.
		/// </summary>
		public static void SetCursor(this IMouseSupport control, Cursor cursor)
		{
			control.Cursor = cursor;
			control.SearchRootPane()?.InvalidateCursor();
		}

		/// <summary>
		/// Inherits the cursor from the nearest ParentObject that has one. A chain with none yields
		/// Cursors.Default.
		/// </summary>
		public static Cursor GetCursor(this IMouseSupport control)
		{
			return (control == null) ? Cursors.Default : (control.Cursor ?? control.ParentObject.GetCursor());
		}

		public static IMouseSupport GetCurrentCapture(this IMouseSupport control)
		{
			return control.SearchRootPane()?.FocusManager.CurrentCapture;
		}

		public static bool GetCapture(this IMouseSupport control)
		{
			return control.GetCurrentCapture() == control;
		}

		/// <summary>
		/// Does nothing when the control is already in the requested state, so release only happens
		/// for the control holding capture. Without a root pane nothing changes.
		/// </summary>
		public static void SetCapture(this IMouseSupport control, bool value)
		{
			if (control.GetCapture() != value)
			{
				var focusManager = control.SearchRootPane()?.FocusManager;
				if (value)
				{
					focusManager?.SetCapture(control);
				}
				else
				{
					focusManager?.ReleaseCapture();
				}
			}
		}

		/// <summary>
		/// Returns a point representing the supplied point coordinates in the root window (in our case - <see cref="IBaseRootPane"/>) coordinate system, 
		/// considering the case, where supplied control could be located deep inside the tree of nodes
		/// </summary>
		/// <param name="control">The <see cref="IMouseSupport"/> element which coordinate system 
		/// to take as an original if <paramref name="point"/> is not the root element.</param>
		/// <param name="point">The point to convert from the input <paramref name="control"/> coordinate system
		/// into the root window coordinate system. </param>
		/// <returns>A point representing the supplied point coordinates in the root window coordinate system</returns>
		public static Point ClientPointToRoot(this IMouseSupport control, Point point)
		{
			// ClientPointToParent is applied for the control and every CoordinateParent above it,
			// the topmost included.
			while (true)
			{
				point = control.ClientPointToParent(point);
				var parent = control.CoordinateParent;
				if (parent == null) return point;
				control = parent;
			}
		}

		/// <summary>
		/// Returns a point representing the supplied point coordinates, taken from the root window (in our case - <see cref="IBaseRootPane"/>) 
		/// coordinate system, converted into supplied control coordinate system, considering the case, 
		/// where supplied control could be located deep inside the tree of nodes.
		/// </summary>
		/// <param name="control">The parameter, representing child of root element (could represent itself) which
		/// coordinate system to use as a target space, when mapping supplied <paramref name="point"/></param>
		/// <param name="point">The point in root window coordinate system to convert in child control coordinate system</param>
		/// <returns>A point representing the supplied <paramref name="point"/> coordinates, taken from the root window coordinate system, 
		/// converted into supplied <paramref name="control"/> coordinate system</returns>
		public static Point RootPointToClient(this IMouseSupport control, Point point)
		{
			// Mirrors ClientPointToRoot: ParentPointToClient is applied for the control and every
			// CoordinateParent, the topmost included.
			while (true)
			{
				point = control.ParentPointToClient(point);
				var parent = control.CoordinateParent;
				if (parent == null) return point;
				control = parent;
			}
		}

		/// <summary>
		/// Converts through root coordinates, so the result is meaningful only when both controls
		/// share one root.
		/// </summary>
		public static Point ClientPointToClient(this IMouseSupport control, IMouseSupport targetControl, Point point)
		{
			return RootPointToClient(targetControl, control.ClientPointToRoot(point));
		}
	}
}
