/*
 * Holds one timeline segment: an event id, a segment type, top and bottom positions and tooltip
 * strings. Everything is fixed at construction except the bounds, which UpdateBounds can move.
 * Equality looks only at bounds and type, so segments from different events with matching
 * positions and type compare equal.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Track
{
  public class SegmentUi : UIAObjectGuidSupport, ISegmentUI
  {
    private float _top;
    private float _bottom;

    public SegmentUi(Guid eventGuid, SegmentTypeUI type, float top, float bottom, string tooltipTitle, string tooltipText)
    {
      EventGuid = eventGuid;
      Type = type;
      _top = top;
      _bottom = bottom;
      ToolTipTitle = tooltipTitle;
      ToolTipText = tooltipText;
    }

    public Guid EventGuid
    {
      get;
    }

    public SegmentTypeUI Type
    {
      get;
    }

    public float Top
    {
      get
      {
        return _top;
      }
    }

    public float Bottom
    {
      get
      {
        return _bottom;
      }
    }

    public string ToolTipTitle
    {
      get;
    }

    public string ToolTipText
    {
      get;
    }

    public override string ToString()
    {
      // Top and Bottom are printed under the labels Begin and End.
      return $"[TrackSegmentBounds]: Type={Type}, Begin={Top}, End={Bottom}";
    }

    public override bool Equals(object obj)
    {
      var segmentBounds = obj as ISegmentUI;
      if (segmentBounds == null)
      {
        return false;
      }

      // Bounds are compared with MathHelper.FloatEqual and the argument 2 rather than with ==, and
      // EventGuid and the tooltip strings take no part.
      return MathHelper.FloatEqual(segmentBounds.Top, Top, 2)
        && MathHelper.FloatEqual(segmentBounds.Bottom, Bottom, 2)
        && segmentBounds.Type == Type;
    }

    public override int GetHashCode()
    {
      return HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.Hash(23, Top), Bottom), Type);
    }

    /// <summary>
    /// Both bounds are replaced together, and nothing checks that newTop and newBottom keep any
    /// order.
    /// </summary>
    public void UpdateBounds(float newTop, float newBottom)
    {
      _top = newTop;
      _bottom = newBottom;
    }

    public override HelpText HelpText
    {
      get
      {
        var hp = base.HelpText;
        hp.AddValue(nameof(Type), Type);
        hp.AddValue(nameof(Top), Top);
        hp.AddValue(nameof(Bottom), Bottom);
        hp.AddValue(nameof(EventGuid), EventGuid);
        hp.AddValue(nameof(ToolTipTitle), ToolTipTitle);
        hp.AddValue(nameof(ToolTipText), ToolTipText);
        return hp;
      }
    }
  }
}
