/*
 * Builds the wide-screen layouts, each a fixed arrangement of cells whose sizes are fractions of
 * the whole area. Every public method gets an empty layout from createLayout and then calls
 * AddCell once per cell. Each call passes the cell index, four other cell indices, and a SizeF of
 * width and height fractions. As the values show, those four indices are the cells to the left,
 * right, above and below, with -1 at an edge. Indices run left to right and top to bottom. The
 * links must agree with each other, so moving one cell means updating the cells next to it as
 * well.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

using DRAREREX.BusinessLayer.LogicalObjects;

using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;

namespace DRAREREX.BusinessLayer.Model
{
    public static class WideKratorCreater
    {
        #region 4_OF_12

        /// <summary>
        /// One large cell fills the left three quarters at full height. Three small cells stack in
        /// the remaining quarter, each a third of the height: 0.75 + 0.25 = 1 across and 3 × 1/3 =
        /// 1 down.
        /// </summary>
        public static DRAREREX.BusinessLayer.LogicalObjects.Layout CreateFourOfTwelveKrator()
        {
            DRAREREX.BusinessLayer.LogicalObjects.Layout layout = createLayout(8,
                StandardLayoutId.WIDE_XKRATOR_FOUR_OF_TWELVE_GUID,
                "(4/12)");

            // Cell 0 links right only to cell 1. Cells 1–3 all link left to 0 and chain
            // vertically, with 1 above 2 and 2 above 3.
            layout.AddCell(0, -1,  1, -1, -1, new SizeF(0.75f,  1.000000f), 0.0f, 0.0f);
            layout.AddCell(1,  0, -1, -1,  2, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(2,  0, -1,  1,  3, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(3,  0, -1,  2, -1, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);

            return layout;
        }

        #endregion

        #region 6_KRATOR

        /// <summary>
        /// A 3-by-2 grid where every cell is a third wide and half high. For example, cell 4 has 3
        /// and 5 beside it and 1 above it.
        /// </summary>
        public static DRAREREX.BusinessLayer.LogicalObjects.Layout CreateSixKrator()
        {
            DRAREREX.BusinessLayer.LogicalObjects.Layout layout = createLayout(9,
                StandardLayoutId.WIDE_XKRATOR_SIX_GUID,
                "(6/6)");

            layout.AddCell(0, -1,  1, -1,  3, new SizeF(0.33333334f,  0.500000f), 0.0f, 0.0f);
            layout.AddCell(1,  0,  2, -1,  4, new SizeF(0.33333334f,  0.500000f), 0.0f, 0.0f);
            layout.AddCell(2,  1, -1, -1,  5, new SizeF(0.33333334f,  0.500000f), 0.0f, 0.0f);
            layout.AddCell(3, -1,  4,  0, -1, new SizeF(0.33333334f,  0.500000f), 0.0f, 0.0f);
            layout.AddCell(4,  3,  5,  1, -1, new SizeF(0.33333334f,  0.500000f), 0.0f, 0.0f);
            layout.AddCell(5,  4, -1,  2, -1, new SizeF(0.33333334f,  0.500000f), 0.0f, 0.0f);

            return layout;
        }

        #endregion

        #region 6_OF_12

        public static DRAREREX.BusinessLayer.LogicalObjects.Layout CreateSixOfTwelveKrator()
        {
            DRAREREX.BusinessLayer.LogicalObjects.Layout layout = createLayout(10,
                StandardLayoutId.WIDE_XKRATOR_SIX_OF_TWELVE_GUID,
                "(6/12)");

            // Two cells, each half wide and two thirds high, sit over a row of four quarter cells.
            // Each big cell spans two cells below it but stores only one downward link: 0 points
            // to 2 and 1 points to 4. Cells 2 and 3 both point up to 0, and cells 4 and 5 both
            // point up to 1.
            layout.AddCell(0, -1,  1, -1,  2, new SizeF(0.5f,  0.6666667f), 0.0f, 0.0f);
            layout.AddCell(1,  0, -1, -1,  4, new SizeF(0.5f,  0.6666667f), 0.0f, 0.0f);
            layout.AddCell(2, -1,  3,  0, -1, new SizeF(0.25f, 0.33333334f), 0.0f, 0.0f);
            layout.AddCell(3,  2,  4,  0, -1, new SizeF(0.25f, 0.33333334f), 0.0f, 0.0f);
            layout.AddCell(4,  3,  5,  1, -1, new SizeF(0.25f, 0.33333334f), 0.0f, 0.0f);
            layout.AddCell(5,  4, -1,  1, -1, new SizeF(0.25f, 0.33333334f), 0.0f, 0.0f);

            return layout;
        }

        #endregion

        #region 9_OF_12

        public static DRAREREX.BusinessLayer.LogicalObjects.Layout CreateNineOfTwelveKrator()
        {
            DRAREREX.BusinessLayer.LogicalObjects.Layout layout = createLayout(11,
                StandardLayoutId.WIDE_XKRATOR_NINE_OF_TWELVE_GUID,
                "(9/12)");

            layout.AddCell(0, -1,  1, -1,  3, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            // Cell 1 is half wide and two thirds high and covers the middle of the top two rows of
            // a 4-by-3 grid. Cells 0 and 3 both link right to it and cells 2 and 4 link left to
            // it. It links down only to 6, while cells 6 and 7 both link up to it.
            layout.AddCell(1,  0,  2, -1,  6, new SizeF(0.5f,  0.6666667f), 0.0f, 0.0f);
            layout.AddCell(2,  1, -1, -1,  4, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(3, -1,  1,  0,  5, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(4,  1, -1,  2,  8, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(5, -1,  6,  3, -1, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(6,  5,  7,  1, -1, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(7,  6,  8,  1, -1, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(8,  7, -1,  4, -1, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);

            return layout;
        }

        #endregion

        #region 12_KRATOR

        public static DRAREREX.BusinessLayer.LogicalObjects.Layout CreateTwelveKrator()
        {
            DRAREREX.BusinessLayer.LogicalObjects.Layout layout = createLayout(12,
                StandardLayoutId.WIDE_XKRATOR_TWELVE_GUID,
                "(12/12)");

            // A full 4-by-3 grid of quarter-width, third-height cells. Away from the edges, right
            // is index+1 and down is index+4. For cell 5 that gives left 4, right 6, up 1 and down
            // 9.
            layout.AddCell(0, -1,  1, -1,  4, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(1,  0,  2, -1,  5, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(2,  1,  3, -1,  6, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(3,  2, -1, -1,  7, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(4, -1,  5,  0,  8, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(5,  4,  6,  1,  9, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(6,  5,  7,  2, 10, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(7,  6, -1,  3, 11, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(8, -1,  9,  4, -1, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(9,  8, 10,  5, -1, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(10, 9, 11,  6, -1, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);
            layout.AddCell(11, 10, -1,  7, -1, new SizeF(0.25f,  0.33333334f), 0.0f, 0.0f);

            return layout;

        }

        #endregion

        #region 20_KRATOR

        public static DRAREREX.BusinessLayer.LogicalObjects.Layout CreateTwentyKrator()
        {
            DRAREREX.BusinessLayer.LogicalObjects.Layout layout = createLayout(13,
                StandardLayoutId.WIDE_XKRATOR_TWENTY_GUID,
                "(20/20)");

            // A 5-by-4 grid of fifth-width, quarter-height cells where down is index+5. So cell 7
            // has 6 and 8 beside it, 2 above and 12 below, and cells 15–19 have no cell below.
            layout.AddCell(0,  -1,  1, -1,  5, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(1,   0,  2, -1,  6, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(2,   1,  3, -1,  7, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(3,   2,  4, -1,  8, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(4,   3, -1, -1,  9, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(5,  -1,  6,  0, 10, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(6,   5,  7,  1, 11, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(7,   6,  8,  2, 12, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(8,   7,  9,  3, 13, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(9,   8, -1,  4, 14, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(10, -1, 11,  5, 15, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(11, 10, 12,  6, 16, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(12, 11, 13,  7, 17, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(13, 12, 14,  8, 18, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(14, 13, -1,  9, 19, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(15, -1, 16, 10, -1, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(16, 15, 17, 11, -1, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(17, 16, 18, 12, -1, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(18, 17, 19, 13, -1, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);
            layout.AddCell(19, 18, -1, 14, -1, new SizeF(0.2f,  0.25f), 0.0f, 0.0f);

            return layout;
        }

        #endregion

        /// <summary>
        /// The internal name comes from the number, so createLayout(12, ...) gives "Layout.12". The
        /// GUID and display name are passed straight to Layout.CreateWideLayout. The methods above
        /// use each number from 8 to 13 exactly once.
        /// </summary>
        private static DRAREREX.BusinessLayer.LogicalObjects.Layout createLayout(int layoutId,
            Guid layoutGuid, string displayName)
        {
            string layoutName = String.Format("Layout.{0}", layoutId);
            DRAREREX.BusinessLayer.LogicalObjects.Layout layout =
                DRAREREX.BusinessLayer.LogicalObjects.Layout.CreateWideLayout(layoutGuid, layoutName, displayName);
            return layout;

        }

    }
}
