using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace NVMP
{
   /// <summary>
   /// The OpenGL surface the monitor's views are drawn on (OpenTK's GL control, whose context is current on the UI
   /// thread); SwapBuffers shows the frame drawn into the back buffer.
   /// </summary>
   public class GlMonitorControl : OpenTK.GLControl
   {
      /// <summary>Mono's WinForms on X11 keeps its display connection in XplatUIX11.</summary>
      public new void SwapBuffers()
      {
         Type x11 = Type.GetType( "System.Windows.Forms.XplatUIX11, System.Windows.Forms" );
         IntPtr display = ( IntPtr )x11.GetField( "DisplayHandle", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public ).GetValue( null );
         glXSwapBuffers( display, Handle );
      }

      [DllImport( "libGL.so.1" )]
      private static extern void glXSwapBuffers( IntPtr display, IntPtr drawable );
   }
}
