/*
 * Forms the common base for configurators that decide which configuration units they handle and
 * turn them into unit type descriptors and unit factories. Accept passes the unit's id and type to
 * Match, which rejects everything here, so each subclass widens it. Factories come from the
 * domain's root container, through either a single ListFactoryAsync call or
 * BatchGetFactoriesAsync. Each configuration unit returned is converted by the overridable
 * TransformFactory. Default holds a catch-all configurator whose Match accepts every unit.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.Common;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    public class BaseConfigurator : IUnitConfigurator
    {
        /// <summary>
        /// A shared DefaultConfigurator instance; its Match returns true, so it accepts any
        /// non-null unit.
        /// </summary>
        public static readonly IUnitConfigurator Default = new DefaultConfigurator();

        /// <summary>
        /// Builds a logger bound to this instance each time it is read.
        /// </summary>
        private ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        /// <summary>
        /// Protected, so only subclasses can be created.
        /// </summary>
        protected BaseConfigurator()
        {
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// A null unit gives false without calling Match. The Type value is cast to UnitType before
        /// matching.
        /// </summary>
        public virtual bool Accept(IConfigUnit configUnit)
        {
            return configUnit != null && Match(configUnit.Uid, (UnitType)configUnit.Type);
        }

        public virtual IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            return new UnitTypeDescriptor(configUnit, domain, displayMode, parent);
        }

        /// <summary>
        /// Returns null when the parent is null or no root exists for the domain. Otherwise it asks
        /// the root's configuration service for the factory of this type under the parent's Uid.
        /// </summary>
        public virtual async Task<IList<IUnitFactory>> GetUnitFactoriesAsync(UnitType unitType, string domain, IUnitTypeDescriptor parent, CancellationToken token = default)
        {
            if (parent == null)
            {
                return null;
            }

            var root = ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>().RootCollection.GetRoot(domain);
            if (root == null)
            {
                return null;
            }

            var parentUnit = await root.ConfigurationService.ListFactoryAsync(parent.Uid, unitType, token)
                .ConfigureAwait(false);

            // No config unit found gives an empty list. A found unit gives a one-element list
            // holding whatever TransformFactory returns for it.
            return parentUnit == null ? new List<IUnitFactory>() : new List<IUnitFactory> { TransformFactory(parentUnit, parent) };
        }

        /// <summary>
        /// Unlike GetUnitFactoriesAsync, this drops any entry TransformFactory maps to null, so the
        /// list holds only non-null factories.
        /// </summary>
        protected async Task<IList<IUnitFactory>> BatchGetUnitFactoriesAsync(string parentUid, UnitType[] unitTypes, bool ignorePossibleLimits, IUnitTypeDescriptor parent, IRootContainer root, CancellationToken token = default)
        {
            return (await root.ConfigurationService.BatchGetFactoriesAsync(parentUid, unitTypes, ignorePossibleLimits, token)
                .ConfigureAwait(false))
                .Select(factory => TransformFactory(factory, parent))
                .Where(unitFactory => unitFactory != null)
                .ToList();
        }

        /// <summary>
        /// The base accepts no factory types; subclasses that build their own factories override
        /// this.
        /// </summary>
        public virtual bool AcceptFactory(UnitType factoryType)
        {
            return false;
        }

        protected virtual IUnitFactory TransformFactory(IConfigUnit configUnit, IUnitTypeDescriptor parent)
        {
            return new UnitFactory(configUnit);
        }

        /// <summary>
        /// Like Accept, but any exception thrown while matching (for example from uid parsing in an
        /// override) is logged with the unit's Uid and turned into false.
        /// </summary>
        protected bool MatchByUnitId(IConfigUnit configUnit)
        {
            try
            {
                return configUnit != null && Match(configUnit.Uid, (UnitType)configUnit.Type);
            }
            catch (global::System.Exception e)
            {
                Log.Error(e, $"Cannot parse unit id '{configUnit?.Uid}'");
                return false;
            }
        }

        protected virtual bool Match(string unitId, UnitType unitType)
        {
            return false;
        }
        
        /// <summary>
        /// An EInvalidName from ObjectName.Parse becomes null; any other exception propagates to
        /// the caller.
        /// </summary>
        protected ObjectName ParseUid(string uid)
        {
            try
            {
                return ObjectName.Parse(uid);
            }
            catch (EInvalidName)
            {
                return null;
            }
        }
    }
}
