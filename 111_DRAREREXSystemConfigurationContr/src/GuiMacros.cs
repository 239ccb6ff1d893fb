using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData;
using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Configuration.Controllers
{
    /// <summary>
    /// The macros of one domain as the configuration tabs edit them (the detectors tab's automatic rules): each is
    /// read from the domain's macro service, shown in the rules editor as a GuiMacro, and written back on apply.
    /// </summary>
    public class GuiMacros : IDisposable
    {
        private static readonly DRAREREX.Framework.BaseUtils.Logging.ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<GuiMacros>();
        private readonly IRootContainer _root;
        private readonly MacroTreeTransformer _transformer;
        private readonly SourceCache<GuiMacro, string> _macros = new SourceCache<GuiMacro, string>(macro => macro.Id.ToString());
        // Macros made here that the server does not have yet: saving adds them instead of changing them.
        private readonly HashSet<string> _added = new HashSet<string>();

        // The domain's macros, read once from its macro service (the macros tab lists them).
        private readonly IDisposable _loading;

        public GuiMacros(IRootContainer root)
        {
            _root = root;
            _transformer = new MacroTreeTransformer(root);
            _loading = Observable.FromAsync(() => _root.DomainService.EnsureFirstTimeMacrosLoadedAsync())
                .Subscribe(_ => _macros.Edit(updater =>
                {
                    foreach (var macro in _root.DomainService.Macros.Items.Select(m => _transformer.ToView((IProgrammingObject)m)))
                    {
                        // A macro already being edited here is kept as it is.
                        if (!updater.Lookup(macro.Id.ToString()).HasValue)
                            updater.AddOrUpdate(macro);
                    }
                }), e => Log.Error(e, "Failed to load the domain's macros."));
        }

        /// <summary>
        /// The macros of the domain as the tabs show them, keyed by their id.
        /// </summary>
        public IObservableCache<GuiMacro, string> Macros => _macros;

        public void Edit(Action<ISourceUpdater<GuiMacro, string>> updateAction)
        {
            _macros.Edit(updateAction);
        }

        /// <summary>
        /// The automatic rule of the source's events, or, when the server has none, the one createDefault makes; the
        /// first change adds it, later ones update it (CancelChanges puts back the saved copy).
        /// </summary>
        public IObservable<Change<GuiMacro, string>> Query(string source, IList<string> events, Func<MacroConfig> createDefault)
        {
            return Observable.FromAsync(() => _root.DomainService.QueryAutomaticRulesAsync(source, events))
                .Select(found =>
                {
                    var config = found.HasValue ? (IProgrammingObject)found.Value : createDefault();
                    // A rule already being edited here is kept as it is.
                    var existing = _macros.Lookup(config.Guid);
                    if (existing.HasValue)
                        return existing.Value;

                    var macro = _transformer.ToView(config);
                    if (!found.HasValue)
                        _added.Add(config.Guid);
                    _macros.AddOrUpdate(macro);
                    return macro;
                })
                .SelectMany(macro => _macros.Watch(macro.Id.ToString()));
        }

        /// <summary>
        /// What the rules editor shows for the macro.
        /// </summary>
        public MacroDataSource GetDataSource(GuiMacro macro)
        {
            var provider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
            return new MacroDataSource(
                new Lazy<GroupComponentDataSource>(() => new GroupComponentDataSource(provider.Folders.Items.FirstOrDefault(f => f.Domain == _root.DomainName), _root)),
                new EventSourceTreeBuilder(_root, provider, ServiceLocator.GetInstance<IObjectNamingService>()),
                new AcfaComponentTreeBuilder(_root))
            {
                Macro = macro,
                Root = _root,
                Provider = provider
            };
        }

        /// <summary>
        /// Sends the edited macros (new ones added, the others changed) and takes each as its new saved copy.
        /// </summary>
        public async Task SaveMacrosAsync()
        {
            var changed = _macros.Items.Where(macro => macro.EditingStatus == EditingStatus.Changed || macro.IsNew || macro.IsDeleted).ToList();
            if (!changed.Any())
                return;

            // Of the removed macros only those the server has are deleted there.
            var deleted = changed.Where(macro => macro.IsDeleted).ToList();
            var added = changed.Except(deleted).Where(macro => macro.IsNew || _added.Contains(macro.Id.ToString())).ToList();
            await _root.DomainService.ChangeMacrosAsync(
                changed.Except(added).Except(deleted).Select(toConfig).ToList(),
                added.Select(toConfig).ToList(),
                deleted.Where(macro => !macro.IsNew).Select(macro => macro.Id.ToString()).ToList());

            _macros.Remove(deleted);
            foreach (var macro in changed.Except(deleted))
            {
                _added.Remove(macro.Id.ToString());
                macro.IsNew = false;
                macro.IsModified = false;
                macro.SaveCopy();
            }
        }

        /// <summary>
        /// Puts back the saved copy of each edited macro.
        /// </summary>
        public void CancelChanges()
        {
            _macros.Remove(_macros.Items.Where(macro => macro.IsNew).ToList());
            foreach (var macro in _macros.Items)
                macro.IsDeleted = false;

            var restored = _macros.Items
                .Where(macro => macro.EditingStatus != EditingStatus.Unchanged && macro.SavedCopy != null)
                .Select(macro =>
                {
                    var copy = (GuiMacro)macro.SavedCopy.Clone();
                    copy.IsModified = false;
                    copy.IsValid = true;
                    return copy;
                })
                .ToList();
            _macros.AddOrUpdate(restored);
        }

        public void Dispose()
        {
            _loading.Dispose();
            _macros.Dispose();
        }

        private MacroConfig toConfig(GuiMacro macro)
        {
            return (MacroConfig)_transformer.ToModel(macro);
        }
    }
}
