/*
 * Base for the serializable criteria, owning the shared ParameterList and a time filter that
 * starts every subclass list. Subclasses override FillParameterList, call the base first, then
 * append their own fields. They call it at the end of their constructors, after those fields are
 * assigned.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

public abstract class SerializableCriterion : SerializableObject, ICriterion, ISerializable
{
    protected const int VERSION_TIME_FILTER = 1;

    [Serialize("TimeFilter", MinVersion = VERSION_TIME_FILTER)]
    protected readonly TimeFilterParameter TimeFilter = new() { IsVisible = true, Enabled = true };
    protected List<IParameter> ParameterList = new();

    protected SerializableCriterion() { }

    protected SerializableCriterion(SerializationInfo info, StreamingContext context) : base(info, context, VersionCheck.LESS_OR_EQUAL) { }

    protected override int GetSerializationVersion() => VERSION_TIME_FILTER;

    /// <summary>
    /// ToArray returns a new array, so callers cannot change ParameterList through it.
    /// </summary>
    public IParameter[] Parameters => ParameterList.ToArray();

    public virtual bool MQRequires => false;

    protected virtual void FillParameterList()
    {
        // Clearing first means a repeated call rebuilds the list rather than adding duplicates.
        ParameterList.Clear();

        ParameterList.Add(TimeFilter);
    }

    public virtual ICriterion Clone()
    {
        return SerializeHelper.DeepCopy(this, 0);
    }
}
