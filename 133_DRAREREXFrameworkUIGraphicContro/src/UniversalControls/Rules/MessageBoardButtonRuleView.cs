/*
 * Edits one message board button: its caption text, a macro picked from a combo, and a
 * MessageBoardButtonPropertyView for close-on-click, column and image. The macro combo is filled
 * from a private cache that merges the macros of every root. That cache is kept live by
 * DynamicData subscriptions, which start the first time CreateRequiredParameters finds the combo,
 * and the combo items are rebuilt on each cache change. A saved button can be loaded before its
 * macro has arrived, so the wanted macro Guid is held as pending, applied on the next rebuild and
 * returned by DataSource in the meantime. Dispose tears down the subscriptions and the cache.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DynamicData;
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.MessageBoardEditor_Rules_Button))]
    public class MessageBoardButtonRuleView : RuleView
    {
        /// <summary>
        /// Owns the root subscription, the cache subscription and the cache itself; all of them are
        /// disposed together in Dispose.
        /// </summary>
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        /// <summary>
        /// Holds the macros of all roots keyed by Guid, so a macro with the same Guid in two roots
        /// becomes one entry and the later change wins.
        /// </summary>
        private readonly SourceCache<IMacro, string> _macrosCache = new SourceCache<IMacro, string>(m => m.Guid);
        private bool _subscriptionInitialized;
        /// <summary>
        /// Holds the macro Guid from a loaded DataSource whose macro was not yet in the cache; a
        /// non-null value means the combo does not yet show the saved choice.
        /// </summary>
        private string _pendingMacroValue;
        
        private void UpdateMacrosItems()
        {
            var comboPropertyView = PropertyControls<ComboPropertyView<string>>().FirstOrDefault();
            if (comboPropertyView != null)
            {
                // Items are rebuilt from the whole cache each time, sorted by name, with the name
                // as the item text and the Guid as the item data, so the combo Value is a Guid
                // string.
                comboPropertyView.SetItems(_macrosCache.Items
                    .OrderBy(o => o.Name)
                    .Where(NotContiniousAndAutoRule)
                    .Select(o =>
                        new ItemDescription(text: "") { Text = o.Name, Data = o.Guid }).ToArray());
                
                // The pending Guid is applied on the first rebuild after it was set and then
                // cleared, so later rebuilds keep the user's own choice.
                if (_pendingMacroValue != null)
                {
                    comboPropertyView.Value = _pendingMacroValue;
                    _pendingMacroValue = null;
                }
            }
        }
        
        private void InitializeMacrosSubscription()
        {
            // A second call returns at once, so repeated calls don't stack duplicate subscriptions
            // or add the cache to _cleanup twice.
            if (_subscriptionInitialized)
            {
                return;
            }
            _subscriptionInitialized = true;

            var businessLayerProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
            var roots = businessLayerProvider.RootCollection.Roots;

            // SubscribeMany subscribes to each root's filtered macro stream as roots arrive, and
            // ends that subscription when the root leaves the collection.
            var rootSubscription = roots.Connect()
                .SubscribeMany(root => root.DomainService.Macros.Connect(NotContiniousAndAutoRule)
                    .Subscribe(changes =>
                    {
                        _macrosCache.Edit(updater =>
                        {
                            foreach (var change in changes)
                            {
                                // Only Add, Update and Remove are mirrored into the cache; any
                                // other change reason leaves it as it is.
                                switch (change.Reason)
                                {
                                    case ChangeReason.Add:
                                    case ChangeReason.Update:
                                        updater.AddOrUpdate(change.Current);
                                        break;
                                    case ChangeReason.Remove:
                                        updater.Remove(change.Key);
                                        break;
                                }
                            }
                        });
                    }))
                .Subscribe();
            _cleanup.Add(rootSubscription);
            _cleanup.Add(_macrosCache);

            // Every change set in the cache, whatever its size, triggers one full rebuild of the
            // combo items.
            var macroSubscription = _macrosCache.Connect().ObserveOnMain().Subscribe(_ =>
            {
                UpdateMacrosItems();
            });
            _cleanup.Add(macroSubscription);

            // The load starts after both subscriptions exist, so macros that reach each root's
            // collection flow into the cache; the task is not awaited, and roots are loaded one
            // after another.
            _ = Task.Run(async () =>
            {
                foreach (var root in roots.Items)
                {
                    // A failure for one root is swallowed, so the loop still goes on to load the
                    // remaining roots.
                    try
                    {
                        await root.DomainService.EnsureFirstTimeMacrosLoadedAsync().ConfigureAwait(false);
                    }
                    catch { }
                }
            });
        }

        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<TextPropertyView>();
            AddProperty<ComboPropertyView<string>>();
            AddProperty<MessageBoardButtonPropertyView>(0, 1);
        }

        protected override void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();
            
            // When no data source was set, a fresh MessageBoardButtonParams is assigned, so a new
            // button has parameters to edit.
            if (DataSourceObject == null)
                DataSource = new MessageBoardButtonParams();
            
            var textView = PropertyControls<TextPropertyView>().FirstOrDefault();
            if (textView != null)
            {
                textView.Caption = StringResources.MessageBoardButton_Caption;
            }
            
            var policyView = PropertyControls<ComboPropertyView<string>>().FirstOrDefault();
            if (policyView != null)
            {
                policyView.Caption = StringResources.Programming_GroupTitle;
                // Any user change to the combo clears the pending Guid, so the getter then returns
                // the combo's own value.
                policyView.ModifiedChanged += OnMacroValueChanged;
                policyView.DataSource = new object();
                
                // The macro subscription starts only once a combo exists to fill.
                InitializeMacrosSubscription();
            }
        }
        
        private void OnMacroValueChanged(object sender, global::System.EventArgs e)
        {
            _pendingMacroValue = null;
        }

        public override object DataSource
        {
            get
            {
                // Builds a new params object on each read. The pending Guid wins over the combo
                // value, so a saved macro that has not yet loaded survives a round trip unchanged.
                var source = new MessageBoardButtonParams
                {
                    Text = PropertyControls<TextPropertyView>().First().Value,
                    Macro = _pendingMacroValue ?? PropertyControls<ComboPropertyView<string>>().First().Value
                };

                // When there are several button property views, the last one's values end up in
                // the result.
                PropertyControls<MessageBoardButtonPropertyView>().ForEach(p =>
                {
                    source.IsCloseOnClick = p.IsCloseOnClick;
                    source.Column = p.Column;
                    source.Image = p.Image;
                });

                return source;
            }
            set
            {
                base.DataSource = value;
                // A null value is stored in the base but changes none of the child views.
                if (value == null) return;
                
                var comboView = PropertyControls<ComboPropertyView<string>>().First();
                comboView.Caption = StringResources.Programming_GroupTitle;
                if (value is MessageBoardButtonParams source)
                {
                    var textView = PropertyControls<TextPropertyView>().First();
                    textView.Value = source.Text;
                    textView.Caption = StringResources.MessageBoardButton_Caption;
                    
                    // Example: opening a saved button before any macro has loaded finds the cache
                    // empty, so its Guid goes to _pendingMacroValue and is selected when
                    // UpdateMacrosItems next runs.
                    var macroExists = _macrosCache.Items.Any(i => i.Guid == source.Macro);
                    if (macroExists)
                    {
                        comboView.Value = source.Macro;
                    }
                    else
                    {
                        _pendingMacroValue = source.Macro;
                    }
                    if (source.Image != null)
                    {
                        var buttonView = new MessageBoardButtonPropertyView();
                        buttonView.IsCloseOnClick = source.IsCloseOnClick;
                        buttonView.Column = source.Column;
                        buttonView.Image = source.Image;
                        AddPropertyView(buttonView);
                    }
                }
            }
        }
 
        public override void Dispose()
        {
            // Disposing _cleanup ends the root subscription, the cache subscription and the cache
            // before the base view is disposed.
            _cleanup?.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Keeps macros whose mode is neither continuous nor auto-rule. The filter is used both on
        /// each root's stream and again when the combo items are built.
        /// </summary>
        private static bool NotContiniousAndAutoRule(IMacro macro) => !macro.Mode.IsContinious && !macro.Mode.IsAutorule;
    }
}
