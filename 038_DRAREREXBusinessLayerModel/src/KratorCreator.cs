/*
 * Builds the predefined Layout objects, each with a fixed Guid from StandardLayoutId, an internal
 * name and a display text. Every public method goes through createLayout, which turns a small
 * number into the name "Layout.N" and passes it, with the Guid and display text, to
 * Layout.CreateNormalLayout. The alarm, favorite and dynamic factories return that layout with no
 * cells and take localized display names. The grid factories then add their cells with AddCell and
 * use fixed texts such as "(9/9)". Each cell gets an index, four neighbour indices with -1 at an
 * edge, and a SizeF giving its width and height as fractions of the whole area.
 */
namespace DRAREREX.BusinessLayer.Model
{
    using global::System;
    using global::System.Drawing;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
    using DRAREREX.BusinessLayer.LogicalObjects;
    using DRAREREX.Framework.UI.LocalizableResources;

    /// <summary>
    /// Holds no fields, so calls share no state and may come in any order. Each factory passes a
    /// different number to createLayout (1 to 7, 14 to 18 and 20), so no two of them produce the
    /// same "Layout.N" name.
    /// </summary>
    public static class KratorCreator{
  /// <summary>
  /// Adds no cells, unlike the grid factories below. The name becomes "Layout.14" and the display
  /// text is read from StringResources, so it follows the UI language, while the grid texts are
  /// fixed strings.
  /// </summary>
  public static Layout CreateAlarmKrator(){  return createLayout(14, StandardLayoutId.ALARM_GUID, StringResources.LayoutSelectorView_AlarmedCameras);  }
  /// <summary>
  /// Same shape as the alarm factory, with number 15, giving the name "Layout.15", and its own Guid
  /// and localized text.
  /// </summary>
  public static Layout CreateFavoriteKrator(){  return createLayout(15, StandardLayoutId.FAVORITE_GUID, StringResources.LayoutSelectorView_MarkedCameras);  }
  /// <summary>
  /// Number 20 gives "Layout.20". As with the other two here, the returned layout has no AddCell
  /// calls.
  /// </summary>
  public static Layout CreateDynamicKrator(){  return createLayout(20, StandardLayoutId.DYNAMIC_GUID, StringResources.LayoutSelectorView_DynamicLayout);  }
  public static Layout CreateOneKrator(){
                  Layout layout = createLayout(1, StandardLayoutId.XKRATOR_ONE_GUID, "(1/1)");
                  // A single cell covering everything: all four neighbour slots are -1 and the
                  // size is 1 by 1 of the whole area.
                  layout.AddCell(0, -1, -1, -1, -1, new SizeF(1f, 1f));
                  return layout;
  }
  public static Layout CreateFourKrator(){
                  Layout layout = createLayout(2, StandardLayoutId.XKRATOR_FOUR_GUID, "(4/4)");
                  // In every grid here, the second and third numbers name the cell before and
                  // after this one in its row, and the fourth and fifth name the cell above and
                  // below. For example, cell 0 has 1 to its right and 2 below it, and cell 3
                  // points back with 2 and 1. Every link is entered from both ends, so editing one
                  // cell means editing its neighbours as well.
                  layout.AddCell(0, -1, 1, -1, 2, new SizeF(0.5f, 0.5f));
                  layout.AddCell(1, 0, -1, -1, 3, new SizeF(0.5f, 0.5f));
                  // Bottom-left cell: nothing to its left or below it, 3 to its right and 0 above
                  // it.
                  layout.AddCell(2, -1, 3, 0, -1, new SizeF(0.5f, 0.5f));
                  layout.AddCell(3, 2, -1, 1, -1, new SizeF(0.5f, 0.5f));
                  return layout;
  }
  public static Layout CreateSixOfNineKrator(){
                  Layout layout = createLayout(3, StandardLayoutId.XKRATOR_SIXOFNINE_GUID, "(6/9)");
                  // The large cell is 2/3 by 2/3, so it covers the top-left 2×2 block of a 3×3
                  // grid. Only one neighbour is kept per side: its right link is 1, the upper of
                  // the two small cells beside it, and its lower link is 3, the left one of the
                  // two small cells under it.
                  layout.AddCell(0, -1, 1, -1, 3, new SizeF(0.6666667f, 0.6666667f));
                  // Top-right small cell, one third by one third. Its left link goes to the large
                  // cell 0 and its lower link goes to cell 2.
                  layout.AddCell(1, 0, -1, -1, 2, new SizeF(0.33333334f, 0.33333334f));
                  // Cell 2 also lies beside the large cell and links left to 0, but cell 0's right
                  // slot holds only 1. Links into the large cell are therefore not always
                  // returned. Cell 2 sits between 1 above and 5 below.
                  layout.AddCell(2, 0, -1, 1, 5, new SizeF(0.33333334f, 0.33333334f));
                  layout.AddCell(3, -1, 4, 0, -1, new SizeF(0.33333334f, 0.33333334f));
                  layout.AddCell(4, 3, 5, 0, -1, new SizeF(0.33333334f, 0.33333334f));
                  // Bottom-right corner: it closes the bottom row (4 to its left) and the right
                  // column (2 above it).
                  layout.AddCell(5, 4, -1, 2, -1, new SizeF(0.33333334f, 0.33333334f));
                  return layout;
  }
  /// <summary>
  /// The uniform grids that follow use one rule. With n columns, cell i links to i-1, i+1, i-n and
  /// i+n, and -1 is used at any edge.
  /// </summary>
  public static Layout CreateNineKrator(){
                  Layout layout = createLayout(4, StandardLayoutId.XKRATOR_NINE_GUID, "(9/9)");
                  layout.AddCell(0, -1, 1, -1, 3, new SizeF(0.33333334f, 0.33333334f));
                  layout.AddCell(1, 0, 2, -1, 4, new SizeF(0.33333334f, 0.33333334f));
                  layout.AddCell(2, 1, -1, -1, 5, new SizeF(0.33333334f, 0.33333334f));
                  layout.AddCell(3, -1, 4, 0, 6, new SizeF(0.33333334f, 0.33333334f));
                  // The centre cell of the 3×3 grid, tracing the rule with n = 3: i = 4 gives 3,
                  // 5, 1 and 7, all neighbours present.
                  layout.AddCell(4, 3, 5, 1, 7, new SizeF(0.33333334f, 0.33333334f));
                  layout.AddCell(5, 4, -1, 2, 8, new SizeF(0.33333334f, 0.33333334f));
                  layout.AddCell(6, -1, 7, 3, -1, new SizeF(0.33333334f, 0.33333334f));
                  layout.AddCell(7, 6, 8, 4, -1, new SizeF(0.33333334f, 0.33333334f));
                  layout.AddCell(8, 7, -1, 5, -1, new SizeF(0.33333334f, 0.33333334f));
                  return layout;
  }
  /// <summary>
  /// One large cell plus seven small ones arranged on a 4×4 grid. The display text "(8/16)" matches
  /// that count of eight cells.
  /// </summary>
  public static Layout CreateEightOfSixteenKrator(){
                  Layout layout = createLayout(5, StandardLayoutId.XKRATOR_EIGHTOFSIXTEEN_GUID, "(8/16)");
                  // At 0.75 by 0.75 the large cell covers the top-left 3×3 block. Cells 1 to 3
                  // stack down the right column, cells 4 to 6 run along the bottom row, and 7 is
                  // the corner. Its only recorded links are 1 on the right and 4 below.
                  layout.AddCell(0, -1, 1, -1, 4, new SizeF(0.75f, 0.75f));
                  layout.AddCell(1, 0, -1, -1, 2, new SizeF(0.25f, 0.25f));
                  layout.AddCell(2, 0, -1, 1, 3, new SizeF(0.25f, 0.25f));
                  // Last cell of the right column: left link 0, upper link 2, and its lower link 7
                  // leads into the corner.
                  layout.AddCell(3, 0, -1, 2, 7, new SizeF(0.25f, 0.25f));
                  layout.AddCell(4, -1, 5, 0, -1, new SizeF(0.25f, 0.25f));
                  layout.AddCell(5, 4, 6, 0, -1, new SizeF(0.25f, 0.25f));
                  layout.AddCell(6, 5, 7, 0, -1, new SizeF(0.25f, 0.25f));
                  // The corner cell joins the bottom row (6 on its left) and the right column (3
                  // above it).
                  layout.AddCell(7, 6, -1, 3, -1, new SizeF(0.25f, 0.25f));
                  return layout;
  }
  /// <summary>
  /// A 4×4 grid of quarter-size cells. The rule uses n = 4, so for example cell 5 links to 4, 6, 1
  /// and 9.
  /// </summary>
  public static Layout CreateSixteenKrator(){
                  Layout layout = createLayout(6, StandardLayoutId.XKRATOR_SIXTEEN_GUID, "(16/16)");
                  layout.AddCell(0, -1, 1, -1, 4, new SizeF(0.25f, 0.25f));
                  layout.AddCell(1, 0, 2, -1, 5, new SizeF(0.25f, 0.25f));
                  layout.AddCell(2, 1, 3, -1, 6, new SizeF(0.25f, 0.25f));
                  layout.AddCell(3, 2, -1, -1, 7, new SizeF(0.25f, 0.25f));
                  layout.AddCell(4, -1, 5, 0, 8, new SizeF(0.25f, 0.25f));
                  layout.AddCell(5, 4, 6, 1, 9, new SizeF(0.25f, 0.25f));
                  layout.AddCell(6, 5, 7, 2, 10, new SizeF(0.25f, 0.25f));
                  layout.AddCell(7, 6, -1, 3, 11, new SizeF(0.25f, 0.25f));
                  // First cell of the third row: left slot -1 since it is at the edge, right 9,
                  // above 4 (8-4), below 12 (8+4).
                  layout.AddCell(8, -1, 9, 4, 12, new SizeF(0.25f, 0.25f));
                  layout.AddCell(9, 8, 10, 5, 13, new SizeF(0.25f, 0.25f));
                  layout.AddCell(10, 9, 11, 6, 14, new SizeF(0.25f, 0.25f));
                  layout.AddCell(11, 10, -1, 7, 15, new SizeF(0.25f, 0.25f));
                  // Bottom row starts here; every cell from 12 to 15 has -1 in the lower slot.
                  layout.AddCell(12, -1, 13, 8, -1, new SizeF(0.25f, 0.25f));
                  layout.AddCell(13, 12, 14, 9, -1, new SizeF(0.25f, 0.25f));
                  layout.AddCell(14, 13, 15, 10, -1, new SizeF(0.25f, 0.25f));
                  layout.AddCell(15, 14, -1, 11, -1, new SizeF(0.25f, 0.25f));
                  return layout;
  }
  /// <summary>
  /// A 5×5 grid. Each cell is 0.2 of width and height, and the rule uses n = 5.
  /// </summary>
  public static Layout CreateTwentyFiveKrator(){
                  Layout layout = createLayout(7, StandardLayoutId.XKRATOR_TWENTYFIVE_GUID, "(25/25)");
                  layout.AddCell(0, -1, 1, -1, 5, new SizeF(0.2f, 0.2f));
                  layout.AddCell(1, 0, 2, -1, 6, new SizeF(0.2f, 0.2f));
                  layout.AddCell(2, 1, 3, -1, 7, new SizeF(0.2f, 0.2f));
                  layout.AddCell(3, 2, 4, -1, 8, new SizeF(0.2f, 0.2f));
                  layout.AddCell(4, 3, -1, -1, 9, new SizeF(0.2f, 0.2f));
                  layout.AddCell(5, -1, 6, 0, 10, new SizeF(0.2f, 0.2f));
                  layout.AddCell(6, 5, 7, 1, 11, new SizeF(0.2f, 0.2f));
                  layout.AddCell(7, 6, 8, 2, 12, new SizeF(0.2f, 0.2f));
                  layout.AddCell(8, 7, 9, 3, 13, new SizeF(0.2f, 0.2f));
                  layout.AddCell(9, 8, -1, 4, 14, new SizeF(0.2f, 0.2f));
                  layout.AddCell(10, -1, 11, 5, 15, new SizeF(0.2f, 0.2f));
                  layout.AddCell(11, 10, 12, 6, 16, new SizeF(0.2f, 0.2f));
                  // Centre cell of the 5×5 grid: 12 gives 11, 13, 7 and 17.
                  layout.AddCell(12, 11, 13, 7, 17, new SizeF(0.2f, 0.2f));
                  layout.AddCell(13, 12, 14, 8, 18, new SizeF(0.2f, 0.2f));
                  layout.AddCell(14, 13, -1, 9, 19, new SizeF(0.2f, 0.2f));
                  layout.AddCell(15, -1, 16, 10, 20, new SizeF(0.2f, 0.2f));
                  layout.AddCell(16, 15, 17, 11, 21, new SizeF(0.2f, 0.2f));
                  layout.AddCell(17, 16, 18, 12, 22, new SizeF(0.2f, 0.2f));
                  layout.AddCell(18, 17, 19, 13, 23, new SizeF(0.2f, 0.2f));
                  // Right edge: the third argument is -1, and the lower link 24 is 19+5.
                  layout.AddCell(19, 18, -1, 14, 24, new SizeF(0.2f, 0.2f));
                  layout.AddCell(20, -1, 21, 15, -1, new SizeF(0.2f, 0.2f));
                  layout.AddCell(21, 20, 22, 16, -1, new SizeF(0.2f, 0.2f));
                  layout.AddCell(22, 21, 23, 17, -1, new SizeF(0.2f, 0.2f));
                  layout.AddCell(23, 22, 24, 18, -1, new SizeF(0.2f, 0.2f));
                  layout.AddCell(24, 23, -1, 19, -1, new SizeF(0.2f, 0.2f));
                  return layout;
  }
  /// <summary>
  /// A 6×6 grid using number 17, so its name is "Layout.17". The numbers are not in size order (36
  /// gets 17, 49 gets 18, 64 gets 16), so no code should infer grid size from the name.
  /// </summary>
  public static Layout CreateThirtySixKrator(){
                  Layout layout = createLayout(17, StandardLayoutId.XKRATOR_THIRTYSIX_GUID, "(36/36)");
                  // 0.16666667f is the float closest to 1/6, so six cells in a row add up to
                  // about, not exactly, 1.
                  layout.AddCell(0, -1, 1, -1, 6, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(1, 0, 2, -1, 7, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(2, 1, 3, -1, 8, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(3, 2, 4, -1, 9, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(4, 3, 5, -1, 10, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(5, 4, -1, -1, 11, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(6, -1, 7, 0, 12, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(7, 6, 8, 1, 13, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(8, 7, 9, 2, 14, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(9, 8, 10, 3, 15, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(10, 9, 11, 4, 16, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(11, 10, -1, 5, 17, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(12, -1, 13, 6, 18, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(13, 12, 14, 7, 19, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(14, 13, 15, 8, 20, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(15, 14, 16, 9, 21, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(16, 15, 17, 10, 22, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(17, 16, -1, 11, 23, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(18, -1, 19, 12, 24, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(19, 18, 20, 13, 25, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(20, 19, 21, 14, 26, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(21, 20, 22, 15, 27, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(22, 21, 23, 16, 28, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(23, 22, -1, 17, 29, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(24, -1, 25, 18, 30, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(25, 24, 26, 19, 31, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(26, 25, 27, 20, 32, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(27, 26, 28, 21, 33, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(28, 27, 29, 22, 34, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(29, 28, -1, 23, 35, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(30, -1, 31, 24, -1, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(31, 30, 32, 25, -1, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(32, 31, 33, 26, -1, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(33, 32, 34, 27, -1, new SizeF(0.16666667f, 0.16666667f));
                  layout.AddCell(34, 33, 35, 28, -1, new SizeF(0.16666667f, 0.16666667f));
                  // Last cell: right and lower slots are -1, 34 to its left, 29 (35-6) above it.
                  layout.AddCell(35, 34, -1, 29, -1, new SizeF(0.16666667f, 0.16666667f));
                  return layout;
  }
  /// <summary>
  /// A 7×7 grid with number 18, giving "Layout.18".
  /// </summary>
  public static Layout CreateFortyNineKrator(){
                  Layout layout = createLayout(18, StandardLayoutId.XKRATOR_FORTYNINE_GUID, "(49/49)");
                  // 0.14285715f is the float closest to 1/7, and the rule uses n = 7.
                  layout.AddCell(0, -1, 1, -1, 7, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(1, 0, 2, -1, 8, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(2, 1, 3, -1, 9, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(3, 2, 4, -1, 10, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(4, 3, 5, -1, 11, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(5, 4, 6, -1, 12, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(6, 5, -1, -1, 13, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(7, -1, 8, 0, 14, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(8, 7, 9, 1, 15, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(9, 8, 10, 2, 16, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(10, 9, 11, 3, 17, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(11, 10, 12, 4, 18, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(12, 11, 13, 5, 19, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(13, 12, -1, 6, 20, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(14, -1, 15, 7, 21, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(15, 14, 16, 8, 22, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(16, 15, 17, 9, 23, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(17, 16, 18, 10, 24, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(18, 17, 19, 11, 25, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(19, 18, 20, 12, 26, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(20, 19, -1, 13, 27, new SizeF(0.14285715f, 0.14285715f));
                  // Start of the fourth row: left is -1, above 14 (21-7), below 28 (21+7).
                  layout.AddCell(21, -1, 22, 14, 28, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(22, 21, 23, 15, 29, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(23, 22, 24, 16, 30, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(24, 23, 25, 17, 31, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(25, 24, 26, 18, 32, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(26, 25, 27, 19, 33, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(27, 26, -1, 20, 34, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(28, -1, 29, 21, 35, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(29, 28, 30, 22, 36, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(30, 29, 31, 23, 37, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(31, 30, 32, 24, 38, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(32, 31, 33, 25, 39, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(33, 32, 34, 26, 40, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(34, 33, -1, 27, 41, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(35, -1, 36, 28, 42, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(36, 35, 37, 29, 43, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(37, 36, 38, 30, 44, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(38, 37, 39, 31, 45, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(39, 38, 40, 32, 46, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(40, 39, 41, 33, 47, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(41, 40, -1, 34, 48, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(42, -1, 43, 35, -1, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(43, 42, 44, 36, -1, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(44, 43, 45, 37, -1, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(45, 44, 46, 38, -1, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(46, 45, 47, 39, -1, new SizeF(0.14285715f, 0.14285715f));
                  layout.AddCell(47, 46, 48, 40, -1, new SizeF(0.14285715f, 0.14285715f));
                  // Final cell of the 7×7 grid: 47 to the left, 41 above, -1 to the right and
                  // below.
                  layout.AddCell(48, 47, -1, 41, -1, new SizeF(0.14285715f, 0.14285715f));
                  return layout;
  }
  /// <summary>
  /// An 8×8 grid with number 16, giving "Layout.16", though it holds the most cells of any factory
  /// here.
  /// </summary>
  public static Layout CreateSixtyFourKrator(){
                  Layout layout = createLayout(16, StandardLayoutId.XKRATOR_SIXTYFOUR_GUID, "(64/64)");
                  // 0.125 is exactly 1/8 in binary floating point, so unlike the thirds, sixths
                  // and sevenths it adds up to exactly 1 across a row. The rule uses n = 8.
                  layout.AddCell(0, -1, 1, -1, 8, new SizeF(0.125f, 0.125f));
                  layout.AddCell(1, 0, 2, -1, 9, new SizeF(0.125f, 0.125f));
                  layout.AddCell(2, 1, 3, -1, 10, new SizeF(0.125f, 0.125f));
                  layout.AddCell(3, 2, 4, -1, 11, new SizeF(0.125f, 0.125f));
                  layout.AddCell(4, 3, 5, -1, 12, new SizeF(0.125f, 0.125f));
                  layout.AddCell(5, 4, 6, -1, 13, new SizeF(0.125f, 0.125f));
                  layout.AddCell(6, 5, 7, -1, 14, new SizeF(0.125f, 0.125f));
                  layout.AddCell(7, 6, -1, -1, 15, new SizeF(0.125f, 0.125f));
                  layout.AddCell(8, -1, 9, 0, 16, new SizeF(0.125f, 0.125f));
                  layout.AddCell(9, 8, 10, 1, 17, new SizeF(0.125f, 0.125f));
                  layout.AddCell(10, 9, 11, 2, 18, new SizeF(0.125f, 0.125f));
                  layout.AddCell(11, 10, 12, 3, 19, new SizeF(0.125f, 0.125f));
                  layout.AddCell(12, 11, 13, 4, 20, new SizeF(0.125f, 0.125f));
                  layout.AddCell(13, 12, 14, 5, 21, new SizeF(0.125f, 0.125f));
                  layout.AddCell(14, 13, 15, 6, 22, new SizeF(0.125f, 0.125f));
                  layout.AddCell(15, 14, -1, 7, 23, new SizeF(0.125f, 0.125f));
                  layout.AddCell(16, -1, 17, 8, 24, new SizeF(0.125f, 0.125f));
                  layout.AddCell(17, 16, 18, 9, 25, new SizeF(0.125f, 0.125f));
                  layout.AddCell(18, 17, 19, 10, 26, new SizeF(0.125f, 0.125f));
                  layout.AddCell(19, 18, 20, 11, 27, new SizeF(0.125f, 0.125f));
                  layout.AddCell(20, 19, 21, 12, 28, new SizeF(0.125f, 0.125f));
                  layout.AddCell(21, 20, 22, 13, 29, new SizeF(0.125f, 0.125f));
                  layout.AddCell(22, 21, 23, 14, 30, new SizeF(0.125f, 0.125f));
                  layout.AddCell(23, 22, -1, 15, 31, new SizeF(0.125f, 0.125f));
                  layout.AddCell(24, -1, 25, 16, 32, new SizeF(0.125f, 0.125f));
                  layout.AddCell(25, 24, 26, 17, 33, new SizeF(0.125f, 0.125f));
                  layout.AddCell(26, 25, 27, 18, 34, new SizeF(0.125f, 0.125f));
                  layout.AddCell(27, 26, 28, 19, 35, new SizeF(0.125f, 0.125f));
                  layout.AddCell(28, 27, 29, 20, 36, new SizeF(0.125f, 0.125f));
                  // Interior cell: 29 gives 28, 30, 21 and 37.
                  layout.AddCell(29, 28, 30, 21, 37, new SizeF(0.125f, 0.125f));
                  layout.AddCell(30, 29, 31, 22, 38, new SizeF(0.125f, 0.125f));
                  layout.AddCell(31, 30, -1, 23, 39, new SizeF(0.125f, 0.125f));
                  layout.AddCell(32, -1, 33, 24, 40, new SizeF(0.125f, 0.125f));
                  layout.AddCell(33, 32, 34, 25, 41, new SizeF(0.125f, 0.125f));
                  layout.AddCell(34, 33, 35, 26, 42, new SizeF(0.125f, 0.125f));
                  layout.AddCell(35, 34, 36, 27, 43, new SizeF(0.125f, 0.125f));
                  layout.AddCell(36, 35, 37, 28, 44, new SizeF(0.125f, 0.125f));
                  layout.AddCell(37, 36, 38, 29, 45, new SizeF(0.125f, 0.125f));
                  layout.AddCell(38, 37, 39, 30, 46, new SizeF(0.125f, 0.125f));
                  layout.AddCell(39, 38, -1, 31, 47, new SizeF(0.125f, 0.125f));
                  layout.AddCell(40, -1, 41, 32, 48, new SizeF(0.125f, 0.125f));
                  layout.AddCell(41, 40, 42, 33, 49, new SizeF(0.125f, 0.125f));
                  layout.AddCell(42, 41, 43, 34, 50, new SizeF(0.125f, 0.125f));
                  layout.AddCell(43, 42, 44, 35, 51, new SizeF(0.125f, 0.125f));
                  layout.AddCell(44, 43, 45, 36, 52, new SizeF(0.125f, 0.125f));
                  layout.AddCell(45, 44, 46, 37, 53, new SizeF(0.125f, 0.125f));
                  layout.AddCell(46, 45, 47, 38, 54, new SizeF(0.125f, 0.125f));
                  layout.AddCell(47, 46, -1, 39, 55, new SizeF(0.125f, 0.125f));
                  layout.AddCell(48, -1, 49, 40, 56, new SizeF(0.125f, 0.125f));
                  layout.AddCell(49, 48, 50, 41, 57, new SizeF(0.125f, 0.125f));
                  layout.AddCell(50, 49, 51, 42, 58, new SizeF(0.125f, 0.125f));
                  layout.AddCell(51, 50, 52, 43, 59, new SizeF(0.125f, 0.125f));
                  layout.AddCell(52, 51, 53, 44, 60, new SizeF(0.125f, 0.125f));
                  layout.AddCell(53, 52, 54, 45, 61, new SizeF(0.125f, 0.125f));
                  layout.AddCell(54, 53, 55, 46, 62, new SizeF(0.125f, 0.125f));
                  layout.AddCell(55, 54, -1, 47, 63, new SizeF(0.125f, 0.125f));
                  layout.AddCell(56, -1, 57, 48, -1, new SizeF(0.125f, 0.125f));
                  layout.AddCell(57, 56, 58, 49, -1, new SizeF(0.125f, 0.125f));
                  layout.AddCell(58, 57, 59, 50, -1, new SizeF(0.125f, 0.125f));
                  layout.AddCell(59, 58, 60, 51, -1, new SizeF(0.125f, 0.125f));
                  layout.AddCell(60, 59, 61, 52, -1, new SizeF(0.125f, 0.125f));
                  layout.AddCell(61, 60, 62, 53, -1, new SizeF(0.125f, 0.125f));
                  layout.AddCell(62, 61, 63, 54, -1, new SizeF(0.125f, 0.125f));
                  // Bottom-right corner of the 8×8 grid: 62 to the left and 55 (63-8) above, with
                  // no right or lower neighbour.
                  layout.AddCell(63, 62, -1, 55, -1, new SizeF(0.125f, 0.125f));
                  return layout;
  }
   
        /// <summary>
        /// Shared by every factory, which sends a number, a Guid and a display text through this
        /// one path to Layout.CreateNormalLayout.
        /// </summary>
        private static Layout createLayout(int layoutId, Guid guid, string displayName)
        {
            // Only the number goes into the internal name: an input of 4 yields "Layout.4", while
            // the display text is passed on unchanged.
            string layoutName = $"Layout.{layoutId}";
            return Layout.CreateNormalLayout(guid, layoutName, displayName);
        }
    }
}
