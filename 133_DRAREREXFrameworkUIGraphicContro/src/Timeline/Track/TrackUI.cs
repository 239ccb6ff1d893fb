/*
 * Base for a track row on the timeline, tying a camera, its archive sources and a list of segments
 * to a track id. Segments must never be null, which both the constructor and UpdateSegments check.
 * The UI Automation side is served by a TrackUI_UIAProvider built for this instance.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.GraphicControls.CustomUIA;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Track
{
  public partial class TrackUI : UIAProviderSupport, ITrackUI
  {
    /// <summary>
    /// Protected, so tracks are created through subclasses or other parts of this partial class,
    /// and camera and archives are stored without checks.
    /// </summary>
    protected TrackUI(IEnumerable<ISegmentUI> segments, Guid trackId, ICameraAdapter camera, IEnumerable<IArchiveDataSource> archives)
    {
      Segments = Guard.ArgumentNotNull(segments, nameof(segments));
      TrackId = trackId;
      Camera = camera;
      Archives = archives;
    }

    public ICameraAdapter Camera
    {
      get;
      private set;
    }

    public IEnumerable<IArchiveDataSource> Archives
    {
      get; set;
    }

    public Guid TrackId
    {
      get;
      set;
    }

    public int Location
    {
      get;
      set;
    }

    public IEnumerable<ISegmentUI> Segments
    {
      get;
      private set;
    }

    public int Width
    {
      get; set;
    }

    public void UpdateSegments(IEnumerable<ISegmentUI> segments)
    {
      Segments = Guard.ArgumentNotNull(segments, nameof(segments));
    }

    protected override FragmentProvider UIAProviderFabric()
    {
      return new TrackUI_UIAProvider(this);
    }

    public override HelpText HelpText
    {
      get
      {
        var hp = base.HelpText;
        hp.AddValue(nameof(TrackId), TrackId);
        // HelpText and UIAName both read Camera.DisplayId, so they rely on a camera having been
        // passed in.
        hp.AddValue($"{nameof(Camera)}.DisplayId", Camera.DisplayId);
        hp.AddValue(nameof(Segments), Segments);
        return hp;
      }
    }

    public override string UIAName
    {
      get
      {
        return Camera.DisplayId.ToString();
      }
    }
  }
}
