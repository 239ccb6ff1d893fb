/*
 * Keeps saved archive search queries per camera. Callers pick a query by name or id, or set
 * SelectedQuery directly, and then ask for it to run. Listeners follow changes through the
 * selection, execution-request and list events. The manager is disposable, so its owner must
 * dispose it.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager
{
    public interface IQueryManager : IDisposable
    {
        event EventHandler SelectedQueryChanged;
        event EventHandler ExecuteQueryRequested;
        event EventHandler QueriesChanged;

        ICameraAdapter Camera { get; }
        IEnumerable<IQuery> AvailableQueries { get; }
        IDictionary<ICameraAdapter, ICollection<IQuery>> OtherCamerasQueries { get; }
        /// <summary>
        /// Pairs the query with its camera, since SelectQueryByName and SelectQueryById take a
        /// camera and OtherCamerasQueries holds queries of cameras other than Camera.
        /// </summary>
        KeyValuePair<ICameraAdapter, IQuery> SelectedQuery { get; set; }

        void SelectQueryByName(ICameraAdapter camera, string name);
        void SelectQueryById(ICameraAdapter camera, string id);
        void ExecuteCurrentQuery();

        void Add(IQuery query, bool temp = false);
        void Remove(ICameraAdapter camera, IQuery query, bool temp = false);
        void RefillQueries();

        // The older saved-query combo's call (073 QueryFiller): stores the selected query and the queries as Add does.
        void Save();
    }
}
