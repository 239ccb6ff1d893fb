using System;
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.Factories;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Archive
{
    /// <summary>
    /// Builds <see cref="T:DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive.ISelectionChangeStrategy"/> objects.
    /// </summary>
    public class SelectionChangeStrategyBuilder : ISelectionChangeStrategyBuilder
    {
        private readonly IArchiveSelectionManager _selectionManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Object"/> class.
        /// </summary>
        public SelectionChangeStrategyBuilder(IArchiveSelectionManager selectionManager)
        {
            _selectionManager = selectionManager.ArgumentNotNull("selectionManager");
        }

        #region Implementation of ISelectionChangeStrategyBuilder

        /// <summary>
        /// Build selection change strategy for specified timeline and control factory
        /// </summary>
        /// <param name="timeline">Reference to timeline</param>
        /// <param name="controlsFactory">Reference to control factory</param>
        /// <returns>Built change strategy</returns>
        public ISelectionChangeStrategy Build(IArchiveTimeline timeline, IGraphicControlsFactory controlsFactory)
        {
            // Mouse and control strategies share one selection manager; the composite wires them
            // so that activating one deactivates the other.
            return new SelectionChangeStrategyComposite
                (
                    timeline, 
                    new List<ISelectionChangeStrategy>{
                        new SelectionChangeStrategyByMouse(timeline, _selectionManager), 
						new SelectionChangeStrategyByControl(timeline, controlsFactory, _selectionManager)},
						_selectionManager
                );
        }

        #endregion
    }
}
