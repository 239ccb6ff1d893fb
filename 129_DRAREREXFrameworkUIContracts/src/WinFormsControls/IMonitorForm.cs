/*
 * Declares a form shown on a monitor. It wraps a WinForms Form and flags whether it is the main
 * one. It publishes its screen scale as a BehaviorSubject, which replays the latest value to new
 * subscribers, and reports bounds changes and closing.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    using System;
    using System.Reactive.Subjects;
    using System.Windows.Forms;

    public interface IMonitorForm : IForm
    {
        /// <summary>
        /// Gets a form.
        /// </summary>
        Form Form { get; }

        bool IsMain { get; }

        BehaviorSubject<double> ScreenScale { get; }

        event EventHandler BoundsChanged;

        event FormClosedEventHandler FormClosed;

        void MakeFormContextAsCurrent();

        void Activate();

        void Restore();
    }
}
