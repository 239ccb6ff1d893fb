/*
 * Models one flag mark on a timeline track at a float offset, which can gather several flag data
 * entries into a group. The constructor seeds the entry list with one flag. AddFlag appends more
 * entries and lets the entry with the lowest FlagType value decide the flag's Type and AlertGuid.
 * Sort reorders a group with AlertFlagTypeComparer. Tooltip title and text, selection state and
 * the UI Automation help text are all derived from the gathered entries, so a group reads
 * differently from a single flag.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.GraphicControls.Timeline.TrackBuilder;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Track
{
  public class FlagUi : UIAObjectGuidSupport, IFlagUI
  {
    /// <summary>
    /// Together with _offset, these two fields form the flag's identity for Equals and GetHashCode,
    /// and AddFlag can replace them after construction.
    /// </summary>
    private Guid _alertGuid;
    private FlagType _type;
    private float _offset;
    /// <summary>
    /// Never empty: the constructor puts the first entry in and nothing in this class removes
    /// entries, so IsGroup and the tooltip members can index it.
    /// </summary>
    private readonly List<ITimelineTrackFlagData> _childFlagData;
    private string _toolTipText;

    public FlagUi(ITimelineTrackFlagData flag, float offset)
    {
      _alertGuid = flag.AlertGuid;
      _type = flag.Type;
      _offset = offset;

      _childFlagData = new List<ITimelineTrackFlagData>() {flag};
    }

    /// <summary>
    /// A flag spanning its event's time on the scale (UpdateTrackUiCommand); Height is the span's length.
    /// </summary>
    public FlagUi(ITimelineTrackFlagData flag, float offset, float height)
      : this(flag, offset)
    {
      Height = height;
    }

    /// <summary>
    /// Zero unless the three-argument constructor set it, and there is no setter afterwards.
    /// </summary>
    public float Height { get; }

    public void AddFlag(ITimelineTrackFlagData flag)
    {
      _childFlagData.Add(flag);

      // Compares the enum's underlying values, not the rank that AlertFlagTypeComparer uses; a new
      // flag whose type value is smaller takes over both type and AlertGuid, while an equal value
      // keeps the earlier one.
      if(flag.Type < _type)
      {
        _type = flag.Type;
        _alertGuid = flag.AlertGuid;
      }
    }

    public void Sort()
    {
      // A single entry has nothing to reorder, so only groups are sorted, after which
      // ChildFlagDatas yields entries by rank, date and alert id.
      if(IsGroup)
      {
        _childFlagData.Sort(new AlertFlagTypeComparer());
      }
    }

    public Guid AlertGuid
    {
      get
      {
        return _alertGuid;
      }
    }

    public string ToolTipTitle
    {
      get
      {
        // A group shows the shared group title, while a single entry prefers its own tooltip title
        // and falls back to its Title when that is null or empty.
        if(_childFlagData.Count != 1)
        {
          return StringResources.TimelineFlag_EventGroup_ToolTip_Title;
        }
        return _childFlagData[0].ToolTipTitle.IsNullOrEmpty()
          ? _childFlagData[0].Title
          : _childFlagData[0].ToolTipTitle;
      }
    }

    public string ToolTipText
    {
      get
      {
        // Built on first read and cached, but an empty result is rebuilt on every read, because
        // emptiness is what triggers the build.
        if(_toolTipText.IsNullOrEmpty())
        {
          _toolTipText = getTooltipText(_childFlagData);
        }
        return _toolTipText;
      }
    }

    public FlagType Type
    {
      get
      {
        return _type;
      }
    }

    public bool IsGroup
    {
      get
      {
        return _childFlagData.Count > 1;
      }
    }

    public float Offset
    {
      get
      {
        return _offset;
      }
    }

    public bool IsSelected
    {
      get
      {
        // A flag counts as selected when any one of its entries is.
        return ChildFlagDatas.Any(f=>f.IsSelected);
      }
    }

    public IEnumerable<ITimelineTrackFlagData> ChildFlagDatas
    {
      get
      {
        return _childFlagData;
      }
    }

    public override string ToString()
    {
      return $"[TrackFlagData]: type - {Type}, offset - {Offset}";
    }

    /// <summary>
    /// Uses the same three values as GetHashCode: alert id, type and exact float offset; child
    /// entries and Height take no part.
    /// </summary>
    public override bool Equals(object obj)
    {
      IFlagUI flag = obj as IFlagUI;
      if(null != flag && flag.AlertGuid == AlertGuid && flag.Type == Type && flag.Offset == Offset)
      {
        return true;
      }

      return false;
    }

    public override int GetHashCode()
    {
      return HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.Hash(23, AlertGuid), Type), Offset);
    }

    /// <summary>
    /// Only moves the flag; its entries, type and cached tooltip text stay as they are.
    /// </summary>
    public void UpdateOffset(float newOffset)
    {
      _offset = newOffset;
    }

    private string getTooltipText(List<ITimelineTrackFlagData> group)
    {
      // An empty list logs a debug message and yields an empty string.
      if(group.Count < 1)
      {
        Log.Debug("Track flag data collection is empty");
        return string.Empty;
      }

      if(group.Count == 1)
      {
        return group.First().ToolTipText;
      }

      // Several entries are summarised by their titles alone, which ToolTipManager turns into the
      // limited text.
      return ToolTipManager.GetLimitedTooltipText(group.Select(item =>item.Title));
    }

    public override HelpText HelpText
    {
      get
      {
        // Extends the base help text with the flag's own values, then adds one nested help text
        // per entry under ChildFlagDatas.
        var hp = base.HelpText;
        hp.AddValue(nameof(AlertGuid), AlertGuid);
        hp.AddValue(nameof(ToolTipTitle), ToolTipTitle);
        hp.AddValue(nameof(ToolTipText), ToolTipText);
        hp.AddValue(nameof(Type), Type);
        hp.AddValue(nameof(IsGroup), IsGroup);
        hp.AddValue(nameof(IsSelected), IsSelected);
        hp.AddValue(nameof(Offset), Offset);

        List<HelpText> cfd = new List<HelpText>();
        foreach(var cf in ChildFlagDatas)
        {
          var cfHelpText = new HelpText();
          cfHelpText.AddValue(nameof(cf.AlertGuid), cf.AlertGuid);
          cfHelpText.AddValue(nameof(cf.CameraId), cf.CameraId);
          cfHelpText.AddValue(nameof(cf.Date), cf.Date);
          cfHelpText.AddValue(nameof(cf.Type), cf.Type);
          cfHelpText.AddValue(nameof(cf.Title), cf.Title);
          cfHelpText.AddValue(nameof(cf.ToolTipText), cf.ToolTipText);
          cfHelpText.AddValue(nameof(cf.SortBy), cf.SortBy);
          cfHelpText.AddValue(nameof(cf.IsSelected), cf.IsSelected);

          var alertHelpText = new HelpText();
          // An entry without an Alert still gets an empty nested help text under Alert, so every
          // entry has the same shape.
          if(cf.Alert != null)
          {
            alertHelpText.AddValue(nameof(cf.Alert.CameraName), cf.Alert.CameraName);
            alertHelpText.AddValue(nameof(cf.Alert.ClassifiedAt), cf.Alert.ClassifiedAt);
            alertHelpText.AddValue(nameof(cf.Alert.Id), cf.Alert.Id);
            alertHelpText.AddValue(nameof(cf.Alert.InitiatorType), cf.Alert.InitiatorType);
            alertHelpText.AddValue(nameof(cf.Alert.Priority), cf.Alert.Priority);
            alertHelpText.AddValue(nameof(cf.Alert.RaisedAt), cf.Alert.RaisedAt);
            alertHelpText.AddValue(nameof(cf.Alert.ReasonMask), cf.Alert.ReasonMask);
            alertHelpText.AddValue(nameof(cf.Alert.Reviewer), cf.Alert.Reviewer);
            alertHelpText.AddValue(nameof(cf.Alert.State.Severity), cf.Alert.State.Severity);
            alertHelpText.AddValue(nameof(cf.Alert.State.State), cf.Alert.State.State);
            alertHelpText.AddValue(nameof(cf.Alert.UserComment), cf.Alert.UserComment);
          }
          cfHelpText.AddValue(nameof(cf.Alert), alertHelpText);

          cfd.Add(cfHelpText);
        }

        hp.AddValue(nameof(ChildFlagDatas), cfd);

        return hp;
      }
    }
  }
}
