/*
 * Represents a named, serializable search query that carries a criterion. The public constructor
 * gives each new query a fresh GUID string as its id. Clone goes through the private constructor,
 * keeps the id and name, and clones the criterion. Id falls back to the name when no id is stored,
 * and equality requires a non-null criterion on both sides.
 */
namespace DRAREREX.BusinessLayer.LogicalObjects
{
	using global::System;
	using Contracts;
	using Contracts.ArchiveSearchQueryManager;
	using Framework.Utility;

	[Serializable]
	public class Query : IQuery
	{
		#region Implementation of IQuery

		public Query(string name, ICriterion criterion) : this(Guid.NewGuid().ToString(), name, criterion)
		{
			this._name = name;
			this.Criterion = criterion;
		}

		private Query(string id, string name, ICriterion criterion)
		{
			this._id = id;
			this._name = name;
			this.Criterion = criterion;
		}

		/// <summary>
		/// If the id is null or empty, the name is returned. For example, after Id = "" on a query
		/// named Night, Id reads "Night".
		/// </summary>
		public string Id
		{
			get
			{
				if (!this._id.IsNullOrEmpty())
				{
					return this._id;
				}

				return this._name;
			}
			set { this._id = value; }
		}

		public string Name
		{
			get { return this._name; }
			set { this._name = value; }
		}

		public ICriterion Criterion { get; set; }

		/// <summary>
		/// Id is read through its getter, so cloning a query that has an empty id stores its name
		/// as the clone's id. A null criterion stays null.
		/// </summary>
		public IQuery Clone() => new Query(this.Id, this.Name, this.Criterion?.Clone());

		/// <summary>
		/// Nothing marks a query read-only yet, so every query is editable.
		/// </summary>
		public bool IsReadOnly { get; }

		/// <summary>
		/// Returns false whenever either criterion is null, even when obj is this same instance.
		/// Otherwise id, name and criterion must all match.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is IQuery q) || this.Criterion == null || q.Criterion == null)
			{
				return false;
			}

			return this.Id == q.Id && this.Name == q.Name && this.Criterion.Equals(q.Criterion);
		}

		#endregion

		private string _id;
		private string _name;
	}
}
