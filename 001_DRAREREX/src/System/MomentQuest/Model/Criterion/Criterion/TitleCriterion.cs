/*
 * Wraps a single title parameter, created enabled and visible, after the shared time filter.
 * Without a GetSerializationVersion override it reports the base version VERSION_TIME_FILTER.
 */
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

[Serializable]
public class TitleCriterion : SerializableCriterion
{
    [Framework.Utility.Serialize("Title")]
    private readonly TitleParameter _title;

    public TitleCriterion()
    {
        _title = new TitleParameter { Enabled = true, IsVisible = true };

        FillParameterList();
    }

    public TitleCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        // Here the title field comes only from deserialization, with no default if the entry is
        // absent.
        FillParameterList();
    }

    protected override void FillParameterList()
    {
        base.FillParameterList();

        ParameterList.Add(_title);
    }
}
