using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Reporting.Plugin.Templating;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Classes
{
    /// <summary>
    /// The face-recognition servers and their cameras as a selection tree: a node per server (its id), a child per
    /// camera with the id "server id|camera id", which the reports split at '|'. A node is ticked when its id is among
    /// the selected ones.
    /// </summary>
    public class FirserverList : IEnumerable<SelectTreeItem2>
    {
        private readonly IEnumerable<SelectTreeItem2> _treeItems;

        public FirserverList(string itemName, IEnumerable<Firserver> firservers, IEnumerable<string> selectedIds)
        {
            DRAREREX.Utility.Guard.ArgumentNotNull(firservers, "firservers");
            _treeItems = firservers.GroupBy(f => f.Id).Select(server => new SelectTreeItem2
                {
                    id = server.Key,
                    text = server.First().Name,
                    state = new Dictionary<string, bool> { { "selected", isSelected(server.Key, selectedIds) } },
                    children = server.Select(camera => new SelectTreeItem2
                        {
                            id = server.Key + "|" + camera.CameraId,
                            text = camera.Camera,
                            state = new Dictionary<string, bool> { { "selected", isSelected(server.Key + "|" + camera.CameraId, selectedIds) } }
                        }).ToList()
                })
                .ToList();
        }

        public IEnumerator<SelectTreeItem2> GetEnumerator()
        {
            return _treeItems.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static bool isSelected(string id, IEnumerable<string> selectedIds)
        {
            return selectedIds != null && selectedIds.Contains(id);
        }
    }
}
