/*
 * Animates a toolbar progress bar as a busy indicator: creating the controller shows the bar, and
 * disposing it stops the animation and hides the bar. A threading timer ticks on a pool thread, so
 * every change to the bar is posted to the parent control's UI thread with BeginInvoke.
 */
using System;
using System.Threading;

using System.Windows.Forms;

using Timer = System.Threading.Timer;

namespace NVMP
{
   /// <summary>
   /// This controller is used to update progress bar in the separate thread. It has it's own timer
   /// and updates UI whenever is necessary.
   /// </summary>
   class ProgressController : IDisposable
   {
      public ProgressController( Control parent, ToolStripProgressBar control )
      {
         _parent  = parent;
         _control = control;

         _parent.BeginInvoke( new ChangeDelegate( Show ) );

         _timer   = new Timer( state => 
         {
            _parent.BeginInvoke( new ChangeDelegate( OnChange ) );
         } );
         // First tick fires at once, then one every 500 ms.
         _timer.Change( TimeSpan.Zero, TimeSpan.FromMilliseconds( 500 ) );
      }

      private void Show()
      {
         _control.Value   = _control.Minimum;
         _control.Visible = true;
      }

      private void Hide()
      {
         _control.Value   = _control.Minimum;
         _control.Visible = false;
      }

      private void OnChange()
      {
         // restart the indicator
         if ( _control.Value >= _control.Maximum )
            _control.Value = _control.Minimum;

         _control.PerformStep();
      }

      #region IDisposable Members

      public void Dispose()
      {
         // Timer stopped first so it posts no further steps; Hide is queued behind any steps
         // already posted.
         _timer.Dispose();
         _parent.BeginInvoke( new ChangeDelegate( Hide ) );
      }

      #endregion

      private delegate void ChangeDelegate();
      private Control                _parent;
      private ToolStripProgressBar   _control;
      private Timer                  _timer;
   }
}
