/*
 * Manages the saved search queries of one camera, along with those of other cameras in the same
 * domain, and tracks which query is selected. The constructor resolves the repository and
 * business-layer provider through ServiceLocator, fills the query sets and loads the stored
 * selection. The query sets compare by name, so each camera holds at most one query per name. Add,
 * Remove and Save write changes back through the repository, and the manager raises events for
 * selection changes, execution requests and list changes.
 */
namespace DRAREREX.BusinessLayer.LogicalObjects
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Threading;
	using Contracts;
	using Contracts.ArchiveSearchQueryManager;
	using Contracts.Domain.Component;
	using Contracts.LogicalObjects;
    using Framework.BaseUtils;
    using Framework.BaseUtils.Extensions;
    using Framework.Utility;
	using Framework.Utility.DependencyInjector;

    public class QueryManager : IQueryManager
	{

		public event EventHandler SelectedQueryChanged;
		public event EventHandler ExecuteQueryRequested;
		public event EventHandler QueriesChanged;

		public QueryManager(ICameraAdapter camera)
		{
			this._camera = camera;

			this._blProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
			this._repository = ServiceLocator.GetInstance<ICameraConfigurationRepository>();

			this.RefillQueries();
			this._selectedQuery = this.loadSelectedQuery();
		}

		#region Implementation of IQueryManager

		public ICameraAdapter Camera => this._camera;

		/// <summary>
		/// Builds a new filtered list on each read, so later changes to the set do not affect a
		/// list that was already returned.
		/// </summary>
		public IEnumerable<IQuery> AvailableQueries => this._currentCameraQueries.Where(isQueryAvailable).ToList();

        /// <summary>
        /// A query is offered when the camera has CanAccessToMomentQuest or its criterion's
        /// MQRequires is false, and also AcceptPersonalDataRestrictions returns true. A null
        /// criterion throws here.
        /// </summary>
        private bool isQueryAvailable(IQuery q) => (_camera.CanAccessToMomentQuest || !q.Criterion.MQRequires) && q.Criterion.AcceptPersonalDataRestrictions();

        /// <summary>
        /// Builds a new dictionary on each read and leaves out cameras that have no available
        /// query.
        /// </summary>
        public IDictionary<ICameraAdapter, ICollection<IQuery>> OtherCamerasQueries
		{
			get
			{
				var result = new Dictionary<ICameraAdapter, ICollection<IQuery>>();
				foreach (var cqPair in this._otherCamerasQueries)
				{
					List<IQuery> f = cqPair.Value.Where(isQueryAvailable).ToList();
					if (f.Count > 0)
					{
						result.Add(cqPair.Key, f);
					}
				}

				return result;
			}
		}

		public KeyValuePair<ICameraAdapter, IQuery> SelectedQuery
		{
			get { return this._selectedQuery; }
			set
			{
				// The event fires only when no query is selected yet or the new query differs
				// under Query.Equals. A query with a null criterion never compares equal, so
				// assigning it always fires. Swapping only the camera key while keeping an equal
				// query is ignored.
				if (this._selectedQuery.Value == null || !this._selectedQuery.Value.Equals(value.Value))
				{
					this._selectedQuery = value;
					this.onSelectedQueryChanged();
				}
			}
		}

		/// <summary>
		/// A null or empty name does nothing. The first query with that name on the given camera is
		/// selected as a clone.
		/// </summary>
		public void SelectQueryByName(ICameraAdapter camera, string name)
		{
			if (name.IsNullOrEmpty())
			{
				return;
			}

			this.selectQuery(camera, q => q.Name == name);
		}

		public void SelectQueryById(ICameraAdapter camera, string id)
		{
			if (id.IsNullOrEmpty())
			{
				return;
			}

			this.selectQuery(camera, q => q.Id == id);
		}

		public void ExecuteCurrentQuery()
		{
			if (this.SelectedQuery.Value != null)
			{
				this.onExecuteQueryRequested();
			}
		}

		/// <summary>
		/// The same-named entry is removed first because HashSet.Add keeps an existing equal
		/// element and would otherwise ignore the new instance. With temp set to true, the change
		/// stays in memory only.
		/// </summary>
		public void Add(IQuery query, bool temp = false)
		{
			this.tryRemove(this._camera, query);
			this._currentCameraQueries.Remove(query);

			this._currentCameraQueries.Add(query);

			if (temp)
			{
				return;
			}

			this.onQueriesChanged();
			this.save();
		}

		/// <summary>
		/// Nothing happens when the camera is unknown or has no query with that name. For another
		/// camera, its list is written under that camera's name and domain. Temp removal skips both
		/// persisting and the event.
		/// </summary>
		public void Remove(ICameraAdapter camera, IQuery query, bool temp = false)
		{
			if (!this.tryRemove(camera, query))
			{
				return;
			}

			var queries = this.getQueriesListByCamera(camera);
			if (queries == null || temp)
			{
				return;
			}
			
			this._repository.SetQueries(camera.Name, camera.Domain, queries);
			this._repository.SaveCameraStorageAsync(camera.Domain);

			this.onQueriesChanged();
		}

		private void save()
		{
			// Requires a selected query, because it is cloned here. The constructor guarantees one
			// through loadSelectedQuery. Everything is stored under this manager's camera, and the
			// save call is not awaited.
			this._repository.SetSelectedQuery(this._camera.Name, this._camera.Domain, this.SelectedQuery.Value.Clone());
			this._repository.SetQueries(this._camera.Name, this._camera.Domain, this._currentCameraQueries.ToArray());
			this._repository.SaveAsync(this._camera.Domain);
		}

		/// <summary>
		/// The new query has an empty name, a fresh GUID id and the default criteria from
		/// ICriteriaBuilder.
		/// </summary>
		public static IQuery GetNewQuery()
		{
			var builder = ServiceLocator.GetInstance<ICriteriaBuilder>();
			return new Query(string.Empty, builder.BuildDefault());
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Afterwards the repository and provider are null, so any method that reaches them throws
		/// NullReferenceException.
		/// </summary>
		public void Dispose()
		{
            this._blProvider = null;
            this._repository = null;
        }

		#endregion

		#region Private members

		private readonly ICameraAdapter _camera;

		private IBusinessLayerProvider _blProvider;
		private ICameraConfigurationRepository _repository;

		/// <summary>
		/// Matches by name only and removes the first match. Returns false when the camera has no
		/// list or the name is absent.
		/// </summary>
		private bool tryRemove(ICameraAdapter camera, IQuery query)
		{
			var ql = this.getQueriesListByCamera(camera);
			if (ql == null)
			{
				return false;
			}

			var presentQuery = ql.FirstOrDefault(q => q.Name == query.Name);
			
				return presentQuery != null && ql.Remove(presentQuery);
			}

		private readonly HashSet<IQuery> _currentCameraQueries = new HashSet<IQuery>(QueryEqualityComparer.Instance);

		private readonly IDictionary<ICameraAdapter, ICollection<IQuery>> _otherCamerasQueries = new Dictionary<ICameraAdapter, ICollection<IQuery>>();

		private KeyValuePair<ICameraAdapter, IQuery> _selectedQuery;

		#region Methods

		/// <summary>
		/// This is async void, so the current camera's set and the repository read finish before
		/// the first await. The map of other cameras fills only after the adapter lookup completes,
		/// so it may still be empty right after construction. Only camera names with non-empty
		/// query lists are looked up, and this manager's own camera is excluded.
		/// </summary>
		public async void RefillQueries()
		{
			this._currentCameraQueries.Clear();
			if (this._repository.ContainsGeneralConfiguration(this._camera.Name, this._camera.Domain))
			{
				foreach (var q in this._repository.GetQueries(this._camera.Name, this._camera.Domain))
				{
					this._currentCameraQueries.Add(q);
				}
			}

			this._otherCamerasQueries.Clear();
			var allQueries = this._repository.GetAllQueries(this._camera.Domain);
			foreach (var otherCamera in (await this._blProvider.GetCameraAdaptersAsync(allQueries.Where(s => !s.Value.IsNullOrEmpty()).Select(q => q.Key), this._camera.Root, CancellationToken.None)).Except(new[] { this._camera }))
			{
				var queries = new HashSet<IQuery>(QueryEqualityComparer.Instance);
				if (allQueries.TryGetValue(otherCamera.Name, out var es))
				{
					foreach (var q in es)
					{
						queries.Add(q);
					}
				}

				this._otherCamerasQueries[otherCamera] = queries;
			}
		}

		/// <summary>
		/// Uses a clone of the stored selection when a client configuration exists and a selection
		/// is stored. Otherwise it uses a new default query, so the selection is never null.
		/// </summary>
		private KeyValuePair<ICameraAdapter, IQuery> loadSelectedQuery()
		{
			IQuery query;
			if (this._repository.ContainsClientConfiguration(this._camera.Name, this._camera.Domain))
			{
				query = this._repository.GetSelectedQuery(this._camera.Name, this._camera.Domain)?.Clone() ?? GetNewQuery();
			}
			else
			{
				query = GetNewQuery();
			}

			return new KeyValuePair<ICameraAdapter, IQuery>(this._camera, query);
		}

		/// <summary>
		/// Returns null for a camera that is neither this manager's camera nor in the map of other
		/// cameras. Callers treat that as "nothing to do".
		/// </summary>
		private ICollection<IQuery> getQueriesListByCamera(ICameraAdapter camera)
		{
			ICollection<IQuery> queries;
			if (camera == this._camera)
			{
				queries = this._currentCameraQueries;
			}
			else
			{
				this._otherCamerasQueries.TryGetValue(camera, out queries);
			}

			return queries;
		}

		private void onQueriesChanged()
		{
			CallHelper.Call(this, this.QueriesChanged);
			}

		private void onSelectedQueryChanged()
		{
			CallHelper.Call(this, this.SelectedQueryChanged);
			}

		private void onExecuteQueryRequested()
		{
			CallHelper.Call(this, this.ExecuteQueryRequested);
			}

			#endregion

		#endregion

        private void selectQuery(ICameraAdapter camera, Func<IQuery, bool> predicate)
        {
            IQuery query = getQueriesListByCamera(camera)?.FirstOrDefault(predicate);
            if (query != null)
            {
                SelectedQuery = new KeyValuePair<ICameraAdapter, IQuery>(camera, query.Clone());
            }
        }

		/// <summary>
		/// Treats two queries as equal when they share a Name, and two null references as equal.
		/// The hash uses Name alone, which matches that rule.
		/// </summary>
		public class QueryEqualityComparer : IEqualityComparer<IQuery>
		{
			#region Constructor

			static QueryEqualityComparer()
			{
				Instance = new QueryEqualityComparer();
			}

			#endregion

			#region Public Properties

			public static QueryEqualityComparer Instance { get; }

			#endregion

			#region Implementation of IEqualityComparer<in IQuery>

			public bool Equals(IQuery x, IQuery y)
			{
				if (x == y)
				{
					return true;
				}

				if (x == null || y == null)
				{
					return false;
				}

				return x.Name == y.Name;
			}

			public int GetHashCode(IQuery obj) => HashCodeUtility.GetHashForObjects(obj.Name);

			#endregion
		}

		/// <summary>
		/// Public entry point to the same persistence that Add uses.
		/// </summary>
		public void Save() => this.save();
	}
}
