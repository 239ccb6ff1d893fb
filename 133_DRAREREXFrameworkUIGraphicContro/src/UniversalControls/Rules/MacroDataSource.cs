/*
 * Bundles what the macro editors need: the macro being edited, the business-layer root and
 * provider, and the tree builders. The time zone manager comes from Root and is null without it.
 * The group component source and the Ptz provider are created only on first access.
 */
using Norvivio.Bl.Tz;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using System;
using System.Reactive;

#region alias
using Bl = Norvivio.Bl.Domain;
#endregion

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class MacroDataSource
    {
        private readonly Lazy<GroupComponentDataSource> _groupComponentDataSource;
        /// <summary>
        /// Created from the current Root the first time Ptz is read and kept afterwards, so a later
        /// change of Root does not replace it.
        /// </summary>
        private PtzProvider _ptz;

        public MacroDataSource(
            Lazy<GroupComponentDataSource> groupComponentDataSource,
            EventSourceTreeBuilder eventSourceTreeBuilder,
            AcfaComponentTreeBuilder acfaTreeBuilder)
        {
            _groupComponentDataSource = groupComponentDataSource;

            EventSourceTreeBuilder = eventSourceTreeBuilder;
            AcfaTreeBuilder = acfaTreeBuilder;
        }

        public GuiMacro Macro { get; set; }
        public IRootContainer Root { get; set; }
        public IBusinessLayerProvider Provider { get; set; }

        public ITimeZoneManager TimeZoneManager => Root?.TimeZoneManager;
        public GroupComponentDataSource GroupComponentDataSource => _groupComponentDataSource.Value;
        public PtzProvider Ptz => _ptz ?? (_ptz = new PtzProvider(Root));
        public EventSourceTreeBuilder EventSourceTreeBuilder { get; }
        public AcfaComponentTreeBuilder AcfaTreeBuilder { get; }
    }
}
