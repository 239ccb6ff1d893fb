/*
 * Base for details about an item matched against a list. It keeps the raw matched info and turns
 * its string ids into Guids and its matched-event timestamp into local time. The LPR subclass adds
 * nothing, while the face subclass also carries a score and an external flag. The parameterless
 * constructors leave every field at its default.
 */
using System;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer.DetectorEventDetails;
using JTypes=Norvivio.Bl.Events.DetectorEvent.Types;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails
{
    public abstract class EListedAbstractDetectedInfo<T> : Detail where T : class
    {
        public Guid ListId { get; }

        public Guid ListedId { get; }

        public Guid MatchedId { get; }

        public DateTime AppearanceLocalTime { get; }

        public T DetectedInfo { get; }

        public EListedAbstractDetectedInfo()
        {
        }

        public EListedAbstractDetectedInfo(T detectedInfo, string listId, string listedItemId, string matchedEventId, string matchedEventTime)
        {
            ListId = listId.ToGuid();
            ListedId = listedItemId.ToGuid();
            MatchedId = matchedEventId.ToGuid();
            AppearanceLocalTime = matchedEventTime.ParseTimestamp().ToLocalTime();
            DetectedInfo = detectedInfo;
        }
    }

    public class EListedLPRDetectedInfo : EListedAbstractDetectedInfo<JTypes.ListedItemDetectedInfo>
    {
        public EListedLPRDetectedInfo()
        {
        }

        /// <summary>
        /// All ids and the time come from the same info object, which is also kept whole as
        /// DetectedInfo; a null info throws while the base arguments are evaluated.
        /// </summary>
        public EListedLPRDetectedInfo(JTypes.ListedItemDetectedInfo info) : base(info, info.ListId, info.ListedItemId, info.MatchedEventId, info.MatchedEventTime)
        {
        }
    }

    public class EListedFaceDetectedInfo : EListedAbstractDetectedInfo<JTypes.ListedItemDetectedInfo>
    {
        public float Score { get; }
        public bool IsExternal { get; }

        public EListedFaceDetectedInfo()
        {
        }

        /// <summary>
        /// Score and isExternal come from the caller, not from info.
        /// </summary>
        public EListedFaceDetectedInfo(JTypes.ListedItemDetectedInfo info, float score, bool isExternal) : base(info, info.ListId, info.ListedItemId, info.MatchedEventId, info.MatchedEventTime)
        {
            Score = score;
            IsExternal = isExternal;
        }
    }
}
