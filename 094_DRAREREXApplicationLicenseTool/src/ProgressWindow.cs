/*
 * A borderless modal window with a marquee bar that runs one function on a BackgroundWorker and
 * blocks the caller until the function ends. DoAsyncWork stores the function and title, starts the
 * worker, hides the wizard's buttons and shows itself as a dialog. The worker copies the creating
 * thread's cultures, runs the function and stores its return value in _result. On completion the
 * window logs any error and closes, which ends ShowDialog and hands back the result. OnPaint clips
 * the window to a rounded rectangle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Application.LicenseTool
{
  public partial class ProgressWindow<T> : Form
  {
    const int TOP_OFFSET = 35;
    private Func<T> _currentAction;
    private readonly BackgroundWorker _worker;
    private T _result;
    private readonly CultureInfo _mainThreadCulture;
    private readonly CultureInfo _mainThreadCultureUi;

    public ProgressWindow(StatesFactory factory)
    {
      InitializeComponent();
      // The cultures are read on the constructing thread so that the worker thread later uses the
      // same formatting and resource language.
      _mainThreadCulture = Thread.CurrentThread.CurrentCulture;
      _mainThreadCultureUi = Thread.CurrentThread.CurrentUICulture;

      _worker = new BackgroundWorker();
      _worker.DoWork += worker_OnDoWork;
      _worker.RunWorkerCompleted += worker_RunWorkerCompleted;

      factory.SetProgressWindowAppearance(this);
    }

    public T DoAsyncWork(Func<T> action, string title)
    {
      _label.Text = title;
      _currentAction = action;
      // The worker starts before the dialog opens; its completion handler calls Close, which ends
      // the ShowDialog below.
      _worker.RunWorkerAsync();

      var wizardForm = ServiceLocator.GetInstance<IWizardView>();
      wizardForm.ShowButtons(false);

      if (wizardForm is Form form)
      {
        StartPosition = FormStartPosition.CenterParent;
        ShowDialog(form);
      }
      else
      {
        StartPosition = FormStartPosition.CenterScreen;
        ShowDialog();
      }

      wizardForm.ShowButtons(true);
      // _result is assigned only when the function returns, so after a failure this is whatever it
      // held before, which is default(T) on the first call.
      return _result;
    }

    void worker_OnDoWork(object sender, DoWorkEventArgs doWorkEventArgs)
    {
      if (_currentAction != null)
      {
        //Apply culture
        Thread.CurrentThread.CurrentCulture = _mainThreadCulture;
        Thread.CurrentThread.CurrentUICulture = _mainThreadCultureUi;
        
        // An exception here does not reach the caller; it arrives in RunWorkerCompleted as e.Error
        // and is only logged.
        _result = _currentAction();
      }
    }

    private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Log.Error(e.Error, "[DoAsyncWork] An error occurred while executing async action.");
      }

      Close();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      using (var area = new GraphicsPath())
      {
        area.StartFigure();
        // Each corner is a 10×10 arc, which gives a 5-pixel radius, and straight edges join the
        // arcs around the whole window.
        area.AddArc(0, 0, 10, 10, 180, 90);
        area.AddLine(10, 0, Width - 10, 0);
        area.AddArc(Width - 10, 0, 10, 10, 270, 90);
        area.AddLine(Width, 10, Width, Height - 10);
        area.AddArc(Width - 10, Height - 10, 10, 10, 0, 90);
        area.AddLine(Width - 10, Height, 10, Height);
        area.AddArc(0, Height - 10, 10, 10, 90, 90);
        area.CloseFigure();
        Region = new Region(area);
      }
    }
  }
}
