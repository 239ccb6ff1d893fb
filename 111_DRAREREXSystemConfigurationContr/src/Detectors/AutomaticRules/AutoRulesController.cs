/*
 * Connects a detector configuration dialog to the macro that holds one rule owner's automatic
 * rules. AttachView opens a query on the macro collection, keyed by the owner's source and event
 * ids. Each change from that query swaps the current macro, rebinds the dialog's data source and
 * re-wires status notifications. Changes from the macro and from the dialog's macro panel are both
 * relayed as EditingStatusChanged. DetachView and Dispose tear down the query and subscriptions,
 * so AttachView must run first for them to have anything to undo.
 */
using System;
using System.Linq;
using DynamicData;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.System.Configuration.Contracts.Detectors;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules
{
	public partial class AutoRulesController : IAutoRulesController
	{
        private readonly DetectorsConfigurationDialog _dialog;
        private readonly GuiMacros _macros;
        private readonly IRulesContainerOwner _ownerObject;
        private bool _isDisposed;
        private IDisposable _macroQuery;
        private GuiMacro _macro;

        public AutoRulesController(DetectorsConfigurationDialog view, GuiMacros macros, IRulesContainerOwner owner)
        {
            _dialog = Guard.ArgumentNotNull(view, nameof(view));
            _ownerObject = Guard.ArgumentNotNull(owner, nameof(owner));
            _macros = macros;
        }

        public EditingStatus EditingStatus
        {
            // With no macro bound, for example before AttachView or after a removal, the status
            // reports Unchanged.
            get { return _macro?.EditingStatus ?? EditingStatus.Unchanged; }
            set { }
        }

        public string Source => _ownerObject.Source;

        public event EventHandler EditingStatusChanged;

        public void Dispose()
        {
            // Repeated calls return here, so teardown runs only once.
            if (_isDisposed)
                return;
            unsubscribeFromView();
            if (_macro != null)
                _macro.EditingStatusChanged -= onMacroEditingStatusChanged;
            _macroQuery?.Dispose();
            _macroQuery = null;
            _macro = null;
            _isDisposed = true;
        }

        public void AttachView()
        {
            // An active query means the view is already attached, so a second call adds no
            // duplicate subscription; a true result from clearOlderRulesView also skips attaching.
            if (_macroQuery != null || clearOlderRulesView())
                return;

            // CreateDefaultMacro is passed as a delegate and is not called here.
            _macroQuery = _macros.Query(_ownerObject.Source, _ownerObject.Events.Select(ev => ev.Id).ToList(), _ownerObject.CreateDefaultMacro)
                .ObserveOnMain()
                .Subscribe(change =>
                    {
                        // Unsubscribe on previously macro even if change.Reason is remove
                        if (_macro != null)
                            _macro.EditingStatusChanged -= onMacroEditingStatusChanged;

                        // Add and Update bind the new macro, while any other reason, such as a
                        // removal, clears the dialog; only Update raises EditingStatusChanged.
                        if (change.Reason == ChangeReason.Add || change.Reason == ChangeReason.Update)
                        {
                            _macro = change.Current;
                            // The copy is taken only when none exists, so a later update keeps the
                            // existing saved copy.
                            if (_macro.SavedCopy == null)
                                _macro.SaveCopy();
                            _macro.EditingStatusChanged += onMacroEditingStatusChanged;
                            _dialog.SetDataSource(_macros.GetDataSource(_macro));
                            if (change.Reason == ChangeReason.Update)
                                EditingStatusChanged.Call(this);
                        }
                        else
                        {
                            _macro = null;
                            _dialog.SetDataSource(null);
                        }
                    }
                );
            subscribeToView();

        }

        public void DetachView()
        {
            // Mirrors AttachView: returns when clearOlderRulesView is true or when nothing is
            // attached.
            if (clearOlderRulesView() || _macroQuery == null)
                return;
            unsubscribeFromView();
            _macroQuery.Dispose();
            _macroQuery = null;
            _macro = null;
            _dialog.SetDataSource(null);
        }

        private void subscribeToView()
        {
            _dialog.MacroPanel.ModifiedChanged += onModifiedChanged;
        }

        private void unsubscribeFromView()
        {
            if (_dialog != null)
                _dialog.MacroPanel.ModifiedChanged -= onModifiedChanged;
        }

        private void onModifiedChanged(object sender, EventArgs e)
        {
            EditingStatusChanged.Call(this);
        }

        private void onMacroEditingStatusChanged(object sender, EventArgs e)
        {
            EditingStatusChanged.Call(this);
        }
    }
}
