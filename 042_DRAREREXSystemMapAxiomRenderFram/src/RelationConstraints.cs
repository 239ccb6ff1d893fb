/*
 * Holds a dirty flag and a list of linked scene entities for a relation, and subclasses may
 * override Invalidate and Validate to add their own work. Invalidate marks the constraints dirty
 * and Validate clears the mark.
 */
using System;
using System.Collections.Generic;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	public class RelationConstraints : IRelationConstraints
	{
		#region Fields

        protected bool IsDirty { get; set; }

		#region Properties
		protected List<ISceneEntity> LinkedEntityList { get; private set; }
        #endregion Properties

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public RelationConstraints()
        {
            LinkedEntityList = new List<ISceneEntity>();

            // New constraints count as dirty until Validate runs.
            IsDirty = true;
        }

        #endregion Constructors

        #region Operations

        public bool HasLinkedEntity(ISceneEntity sceneEntity)
        {
            // A linear search that uses the entities' equality.
            return LinkedEntityList.Contains(sceneEntity);
        }

        public virtual void Invalidate()
        {
            IsDirty = true;
        }

        public virtual void Validate()
        {
            IsDirty = false;
        }

        #endregion Operations
    }
}
