/*
 * Holds a fixed table of video-wall layouts, built once in the constructor, where each layout is a
 * list of view rectangles given as fractions of the whole screen. Callers use GetViewCount or
 * IsViewEnabled to check that a view index exists in a layout. GetViewGeometry then turns that
 * fractional rectangle into a pixel position and size for a given screen size. Layout numbers are
 * positions in the table, 0 to 7.
 */
using System.Collections.Generic;

using OpenTK;

namespace NVMP
{
   /// <summary>
   /// This class encapsulates functionality to handle video wall layouts.
   /// When user requests a particular layout then the method GetViewGeometry helps
   /// to determine right geometry and size of the view on the screen.
   /// Class also determines whether there is a view available for the selected source
   /// in the layout that is requested.
   /// </summary>
   class LayoutManager
   {
      #region Structures

      public struct ViewPosition
      {
         public ViewPosition( int left, int top, int width, int height )
         {
            x = left;
            y = top;
            w = width;
            h = height;
         }

         public int x;
         public int y;
         public int w;
         public int h;
      }

      #endregion

      #region Methods

      /// <summary>
      /// Out-of-range layout numbers yield 0 rather than throwing; the count is the number of
      /// rectangles, e.g. 16 for layout 7 and 6 for layout 2.
      /// </summary>
      public int GetViewCount( int layout )
      {
         if ( layout < 0 || layout >= layouts.Length )
            return 0;

         return layouts[ layout ].geometry.Length;
      }

      public bool IsViewEnabled( int layout, int source )
      {
         if ( layout < 0 || layout >= layouts.Length )
            return false;

         // An invalid layout gives false; for a valid one the result is true when source is below
         // the number of rectangles in that layout.
         return source < layouts[ layout ].geometry.Length;
      }

      /// <summary>
      /// No bounds checks are made here, so callers test IsViewEnabled first or an out-of-range
      /// index throws. Each edge is scaled by the total size, the origin moved in 2 pixels and the
      /// size cut by 2, leaving a 2-pixel gap between neighbours; the cast to short drops the
      /// fraction. For layout 1, source 2 on 800x600: left 0.5*800+2=402, top 0*600+2=2, width
      /// 0.5*800-2=398, height 0.5*600-2=298.
      /// </summary>
      public ViewPosition GetViewGeometry( int layout, int source, int totalWidth, int totalHeight )
      {
         return new ViewPosition( 
            ( short )( layouts[ layout ].geometry[ source ].left * totalWidth + 2 ),
            ( short )( layouts[ layout ].geometry[ source ].top  * totalHeight + 2 ),
            ( short )( layouts[ layout ].geometry[ source ].width * totalWidth - 2 ),
            ( short )( layouts[ layout ].geometry[ source ].height * totalHeight - 2 ) );
      }

      #endregion

      #region Test data

      private int[] layoutsInputDescription =
      {
         1, 0, 1, 1, 1, 1, 0, 4, 1, 1, 1, 1, 1, 0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 9,
         1, 1, 1, 1, 1, 1, 1, 0, 4, 4, 1, 1, 1, 1, 1, 1, 1, 1, 0, 4, 1, 1, 1, 1, 1,
         1, 1, 1, 1, 1, 1, 1, 0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0
      };

      #endregion

      #region Private 

      /// <summary>
      /// Rectangle in fractions of the total area, so 0 to 1 on each axis; GetViewGeometry scales
      /// it to pixels.
      /// </summary>
      private struct RealRect
      {
         public RealRect( double l, double t, double w, double h )
         {
            left   = l;
            top    = t;
            width  = w;
            height = h;
         }

         public double    left;
         public double    top;
         public double    width;
         public double    height;
      }

      /// <summary>
      /// geometry holds one rectangle per view, in the order that source indices address them.
      /// </summary>
      private struct Layout
      {
         public Layout( int i, int c, int d, RealRect[] g )
         {
            index    = i;
            count    = c;
            dimension= d;
            geometry = g;
         }

         public int index;
         public int count;
         public int dimension;
         public LayoutManager.RealRect[] geometry;
      }

      #endregion

      #region Private members

      /// <summary>
      /// Indexed by layout number; each entry's index field matches its position.
      /// </summary>
      private Layout[] layouts;

      public LayoutManager()
      {
         // Fill initial data for predefined layouts:

         List< Layout > newlayouts = new List< Layout >();

         // L 1

         List< RealRect > views = new List< RealRect > { new RealRect( 0, 0, 1, 1 ) };

         newlayouts.Add( new Layout( 0, 1, 1, views.ToArray() ) );

         // L 2

         views = new List< RealRect > { new RealRect( 0, 0, 1.0/2, 1.0/2 ),
                                        new RealRect( 0, 1.0/2, 1.0/2, 1.0/2 ),
                                        new RealRect( 1.0/2, 0, 1.0/2, 1.0/2 ),
                                        new RealRect( 1.0/2, 1.0/2, 1.0/2, 1.0/2 ) };

         // 2x2 grid listed column by column: top-left, bottom-left, top-right, bottom-right, so
         // source 1 lands below source 0.
         newlayouts.Add( new Layout( 1, 4, 4, views.ToArray() ) );
         
         // L 3

         views = new List< RealRect > { new RealRect( 0, 0, 2.0/3, 2.0/3 ),
                                        new RealRect( 2.0/3, 0, 1.0/3, 1.0/3 ),
                                        new RealRect( 2.0/3, 1.0/3, 1.0/3, 1.0/3 ),
                                        new RealRect( 0, 2.0/3, 1.0/3, 1.0/3 ),
                                        new RealRect( 1.0/3, 2.0/3, 1.0/3, 1.0/3 ),
                                        new RealRect( 2.0/3, 2.0/3, 1.0/3, 1.0/3 ) };

         // One view spans two thirds in each direction at the top left, and five one-third tiles
         // fill the right column and bottom row of a 3x3 grid.
         newlayouts.Add( new Layout( 2, 6, 9, views.ToArray() ) );

         // L 9

         views = new List< RealRect > { new RealRect( 0, 0, 1.0/3, 1.0/3 ),
                                        new RealRect( 1.0/3, 0, 1.0/3, 1.0/3 ),
                                        new RealRect( 2.0/3, 0, 1.0/3, 1.0/3 ),
                                        new RealRect( 0, 1.0/3, 1.0/3, 1.0/3 ),
                                        new RealRect( 1.0/3, 1.0/3, 1.0/3, 1.0/3 ),
                                        new RealRect( 2.0/3, 1.0/3, 1.0/3, 1.0/3 ),
                                        new RealRect( 0, 2.0/3, 1.0/3, 1.0/3 ),
                                        new RealRect( 1.0/3, 2.0/3, 1.0/3, 1.0/3 ),
                                        new RealRect( 2.0/3, 2.0/3, 1.0/3, 1.0/3 ) };

         // 3x3 grid of equal tiles listed row by row.
         newlayouts.Add( new Layout( 3, 9, 9, views.ToArray() ) );

         // L 1x1x1

         views = new List< RealRect > { new RealRect( 0, 0, 1, 1 ) };

         // Layouts 4, 5 and 6 each hold one full-screen view, the same as layout 0.
         newlayouts.Add( new Layout( 4, 1, 1, views.ToArray() ) );

         // L 3x1x1

         views = new List< RealRect > { new RealRect( 0, 0, 1, 1 ) };

         newlayouts.Add( new Layout( 5, 1, 1, views.ToArray() ) );

         // L 1+1+1

         views = new List< RealRect > { new RealRect( 0, 0, 1, 1 ) };

         newlayouts.Add( new Layout( 6, 1, 1, views.ToArray() ) );

         // L 16

         views = new List< RealRect > { 
            new RealRect( 0,    0,    1.0/4, 1.0/4 ),
            new RealRect( 0.25, 0,    1.0/4, 1.0/4 ),
            new RealRect( 2.0/4,0,    1.0/4, 1.0/4 ),
            new RealRect( 3.0/4,0,    1.0/4, 1.0/4 ),
            new RealRect( 0,    1.0/4,1.0/4, 1.0/4 ),
            new RealRect( 1.0/4,1.0/4,1.0/4, 1.0/4 ),
            new RealRect( 2.0/4,1.0/4,1.0/4, 1.0/4 ),
            new RealRect( 3.0/4,1.0/4,1.0/4, 1.0/4 ),
            new RealRect( 0,    2.0/4,1.0/4, 1.0/4 ),
            new RealRect( 1.0/4,2.0/4,1.0/4, 1.0/4 ),
            new RealRect( 2.0/4,2.0/4,1.0/4, 1.0/4 ),
            new RealRect( 3.0/4,2.0/4,1.0/4, 1.0/4 ),
            new RealRect( 0,    3.0/4,1.0/4, 1.0/4 ),
            new RealRect( 1.0/4,3.0/4,1.0/4, 1.0/4 ),
            new RealRect( 2.0/4,3.0/4,1.0/4, 1.0/4 ),
            new RealRect( 3.0/4,3.0/4,1.0/4, 1.0/4 ), 
         };

         // 4x4 grid listed row by row; 0.25 equals 1.0/4.
         newlayouts.Add( new Layout( 7, 16, 16, views.ToArray() ) );

         // List order becomes the layout number, so entries must stay in the order of their index
         // values.
         layouts = newlayouts.ToArray();
      }

      #endregion
   }
}
