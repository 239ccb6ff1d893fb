using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  /// <summary>
  /// Base for panels that show a scrolling list of graphic controls and report which elements are
  /// currently visible.
  /// </summary>
  public interface IScrollBoard : IBaseBoard
  {
    event DataEventHandler<IEnumerable<IGraphicControl>> VisibleElementsChanged;

    event DataEventHandler<IGraphicControl> ElementClicked;

    event DataEventHandler<IGraphicControl> ElementDoubleClicked;
  
    /// <summary>
    /// Returns current count of controls to display
    /// </summary>
    int Count { get; }

    /// <summary>
    /// Checks if element is visible
    /// </summary>
    /// <param name="element">Element to check</param>
    /// <param name="allowPartialView"></param>
    /// <returns></returns>
    bool IsElementVisible(IGraphicControl element, bool allowPartialView = false);

    /// <summary>
    /// All elements in the list, including those scrolled out of view, unlike FindControl, which
    /// searches only visible ones.
    /// </summary>
    IList<IGraphicControl> ScrollableElements { get; }

    /// <summary>
    /// Unlike RemoveAll, this also disposes the removed controls; after RemoveAll the caller still
    /// owns them.
    /// </summary>
    void RemoveAndDisposeAll();

    void RemoveAll();

    /// <summary>
    /// Scrolls board to top
    /// </summary>
    void ScrollToTop();

    /// <summary>
    /// Removes element from List
    /// </summary>
    void RemoveElement(IGraphicControl element);

    /// <summary>
    /// Bulk counterpart of RemoveElement.
    /// </summary>
    void RemoveElements(IEnumerable<IGraphicControl> element);

    /// <summary>
    /// Removes element by index
    /// </summary>
    void RemoveElementByIndex(int index);

    /// <summary>
    /// Changes the position of an element in list
    /// </summary>
    /// <param name="oldIndex">Source position (must be valid)</param>
    /// <param name="newIndex">Destination position</param>
    void MoveElementByIndex(int oldIndex, int newIndex);

    /// <summary>
    /// Adds element to list
    /// </summary>
    void AddElement(IGraphicControl element);

    /// <summary>
    /// Inserts element in list by index
    /// </summary>
    void InsertElement(int index, IGraphicControl element);

    /// <summary>
    /// Inserts range of controls starting from specified index.
    /// </summary>
    void InsertRange(int index, IEnumerable<IGraphicControl> controls);

    /// <summary>
    /// Bulk counterpart of AddElement, appending controls at the end of the list.
    /// </summary>
    void AddRange(IEnumerable<IGraphicControl> controls);

    /// <summary>
    /// Searches control in visible controls using specified criteria
    /// </summary>
    IGraphicControl FindControl(Predicate<IGraphicControl> match);

    /// <summary>
    /// Returns control by index
    /// </summary>
    IGraphicControl GetControlByIndex(int index);

    /// <summary>
    /// Scrolls board to specified element.
    /// </summary>
    void ScrollToElement(IGraphicControl control, bool withAnimation);

    /// <summary>
    /// Returns whether Scrolling up is available
    /// </summary>
    bool CanScrollUp();

    /// <summary>
    /// Returns whether scrolling down is available
    /// </summary>
    bool CanScrollDown();
  }
}
