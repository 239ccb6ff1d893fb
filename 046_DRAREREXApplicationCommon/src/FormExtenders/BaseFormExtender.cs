using System;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Application.Common.FormExtenders {
    /// <summary>
    /// Extends the TemplateForm with new functional.
    /// </summary>
    public abstract class BaseFormExtender : IFormExtender, IDisposable {
        /// <summary>
        /// A new logger is built on every access, with this instance as its context.
        /// </summary>
        protected DRAREREX.Framework.BaseUtils.Logging.ILogger Log {
            get { return DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this); }
        }

        /// <summary> TemplateForm that has been extended. </summary>
        protected TemplateForm Form { get; private set; }

        /// <summary> Value changed when skin applied. </summary>
        public event EventHandler SkinApplied;

        #region IFormExtender

        /// <summary>
        /// <see cref="IFormExtender.Extend"/>
        /// </summary>
        public void Extend(TemplateForm form) {
            // A second call only logs an error. The form is still replaced and extended again, so
            // a new ExtendForm run is layered on top of the earlier one.
            if (this.Form != null) {
                Log.Error("Attempt to call the Extend method for the second time.");
            }
            // Form is assigned before ExtendForm runs, so overrides can already use it, or the
            // base Form property, during extension.
            this.Form = Guard.ArgumentNotNull(form, "form");
            this.ExtendForm(this.Form);
        }

        #endregion

        /// <summary>
        /// Extends a form function.
        /// </summary>
        /// <param name="form">Form to be extended.</param>
        protected abstract void ExtendForm(TemplateForm form);

        /// <summary>
        /// Invokes SkinApplied event
        /// </summary>
        protected void OnSkinApplied() {
            // Raising the event goes through the shared helper, with this instance as the sender.
            DRAREREX.Framework.Utility.CallHelper.Call(this, SkinApplied);
        }

        /// <summary>
        /// Sets the Widget constraints
        /// </summary>
        /// <param name="widget">Widget that should be constrained.</param>
        /// <param name="layout">SpringLayout where constraint will be added.</param>
        public virtual void SetWidgetConstraints(SpringLayout layout, DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget widget) {
        }

        /// <summary>
        /// Invoked when we should update the VideoMonitor minimized size
        /// </summary>
        public virtual void UpdateVideoMonitorMinSize(global::System.Drawing.Size minSize) {
        }

        #region IDisposable

        /// <summary>
        /// <see cref="IDisposable.Dispose"/>
        /// </summary>
        public virtual void Dispose() {
        }

        #endregion
    }
}
