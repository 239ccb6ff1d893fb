using System;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.MomentQuest.Contract.VideoChannel
{
    /// <summary>
    /// Shows the drawable parameters of the current criterion in the video frame and reports their
    /// edits.
    /// </summary>
    public interface ICriterionEditorController
    {
        event EventHandler SelectedQueryCriterionChanged;
        event EventHandler PrimitiveChanged;

        ICriterion Criterion { get; }

        void Start();

        void Stop();

        void SetCriterion(ICriterion criterion, bool isReadOnly = false);
    }
}
