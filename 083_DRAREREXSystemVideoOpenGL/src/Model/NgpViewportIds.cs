/*
 * Holds two int-to-int lookup maps that are backed by concurrent dictionaries, so several threads
 * can update them.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace DRAREREX.System.Video.OpenGL.Model
{
  public class NgpViewportIds
  {
    public readonly IDictionary<int, int> ForVmdaTrackingMap = new ConcurrentDictionary<int, int>();
    public readonly IDictionary<int, int> ForTextEventSourcesMap = new ConcurrentDictionary<int, int>();
  }
}
