/*
 * Builds criterion controllers for the moment search. Each controller pairs a criterion model with
 * a skinned view and a list of parameter controllers. Criterion models come from the first builder
 * in the service-located criteria builder that accepts the given parameters or criterion type. The
 * views come from the graphic controls factory, and the parameter controllers from the injected
 * parameter controller factory. The set of criteria offered by GetCriteria depends on the current
 * license and is rebuilt whenever the license service raises LicenseTypeChanged, until Dispose
 * detaches that handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.MomentQuest.Contract;
using DRAREREX.System.MomentQuest.Contract.Factory;
using DRAREREX.System.MomentQuest.Contract.VideoChannel;
using DRAREREX.System.MomentQuest.Contract.VideoChannel.Parameter;
using DRAREREX.System.MomentQuest.Model.Controller;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;


namespace DRAREREX.System.MomentQuest.Factory
{
    /// <summary>
    /// Реализация интерфейса <see cref="ICriterionControllerBuilder"/>.
    /// </summary>
    public class CriterionControllerBuilder : ICriterionControllerBuilder, IDisposable
    {
        /// <summary>
        /// Skin identifiers handed to CreateCriterionView; LongStayInZone and ManyObjectsInZone
        /// criteria reuse the move-in-zone skin rather than having their own.
        /// </summary>
        public const string LINE_INTERSECTION_CRITERION_BUTTON_SKIN_ID = "{5EE76B02-F20D-452A-BB56-D751DFA678E5}";
        public const string MOVE_IN_ZONE_CRITERION_BUTTON_SKIN_ID = "{77A81C62-377F-4FDF-A2CE-9A5FA41DAFFA}";
        public const string TWO_ZONES_CRITERION_BUTTON_SKIN_ID = "{7C5927F9-42AD-4801-A12E-C3AE7039E314}";
        private readonly ICriteriaBuilder _criteriaBuilder;
        private readonly IGraphicControlsFactory _graphicControlsFactory;
        private readonly IParameterControllerFactory _factory;
        /// <summary>
        /// Replaced by a new dictionary on every license change, so a reference obtained earlier
        /// from GetCriteria keeps the old contents.
        /// </summary>
        private IDictionary<Type, string> _criteriaToCreate;
        private ILicenseTypeService _licenseTypeService;

        /// <summary>
        /// The license service must be resolved before createAvailableCriteria runs, because that
        /// method reads its availability flag.
        /// </summary>
        public CriterionControllerBuilder(IGraphicControlsFactory graphicControlsFactory, IParameterControllerFactory factory)
        {
            _graphicControlsFactory = Guard.ArgumentNotNull(graphicControlsFactory, "_graphicControlsFactory");
            _factory = Guard.ArgumentNotNull(factory, "factory");

            _criteriaBuilder = ServiceLocator.GetInstance<ICriteriaBuilder>();
            _licenseTypeService = ServiceLocator.GetInstance<ILicenseTypeService>();
            _licenseTypeService.LicenseTypeChanged += licenseTypeService_LicenseTypeChanged;

            createAvailableCriteria();
        }
        
        /// <summary>
        /// Unsubscribing stops the license service from keeping this builder alive and rebuilding
        /// its criteria after disposal.
        /// </summary>
        public void Dispose()
        {
            _licenseTypeService.LicenseTypeChanged -= licenseTypeService_LicenseTypeChanged;
        }

        /// <inheritdoc />
        public IDictionary<Type, string> GetParameters(IEnumerable<IParameter> parameters)
        {
            // Collects the parameter types that could still be added to the current set, each
            // mapped to its header text from a builder that accepts the current parameters.
            var retval = new Dictionary<Type, string>();
            // Types of the parameters already present; these are excluded so the same parameter
            // cannot be offered twice. The query is deferred and re-enumerates parameters on each
            // check.
            var unsupportedParameters = parameters.Select(param => param.GetType());

            foreach (var builder in _criteriaBuilder.Builders)
            {
                if (!builder.IsParametersSupported(parameters))
                {
                    continue;
                }

                foreach (var param in builder.Parameters.Keys)
                {
                    // The first supporting builder wins for a given type. Example: current set
                    // holds a DurationParameter, and a supporting builder knows Duration and
                    // MaxObjectCount; only MaxObjectCount is returned.
                    if (!retval.Keys.Contains(param) && !unsupportedParameters.Contains(param))
                    {
                        retval.Add(param, builder.Parameters[param].Key);
                    }
                }
            }

            return retval;
        }

        /// <inheritdoc />
        public IDictionary<Type, string> GetCriteria()
        {
            // Returns the live field instance, not a copy.
            return _criteriaToCreate;
        }

        /// <inheritdoc />
        public ICriterionController Build(IEnumerable<IParameter> activeParameters, Type newParameterType)
        {
            // Sorts by the existing OrderNumber so that the renumbering below keeps the user's
            // order.
            var parameters = activeParameters.OrderBy(ord => (ord).OrderNumber).ToList();

            // An unknown type yields null, so nothing is added and the criterion is built from the
            // existing parameters alone.
            var newParam = getParameter(newParameterType);

            if (newParam != null)
            {
                newParam.Enabled = true;
                newParam.IsVisible = true;
                parameters.Add(newParam);   
            }
                        
            // Renumbers consecutively from 1, with the new parameter last. Example: existing
            // orders 5 and 2 become 1 and 2, and the new parameter gets 3. This changes the
            // caller's parameter objects.
            var orderNumber = 1;
            foreach (var parameter in parameters)
            {
                parameter.OrderNumber = orderNumber++;
            }
            // Builder order decides the criterion kind when several builders accept the same
            // parameter set.
            var builder = _criteriaBuilder.Builders.FirstOrDefault(bldr => bldr.IsParametersSupported(parameters));
            if (builder != null)
            {
                return build(builder.Build(parameters), builder);
            }

            return null;
        }

        /// <inheritdoc />
        public ICriterionController Build(ICriterion criterion)
        {
            // The controller wraps whatever the matching builder produces from these parameters,
            // not the passed criterion itself.
            var builder = _criteriaBuilder.Builders.FirstOrDefault(bldr => bldr.IsParametersSupported(criterion.Parameters));

            if (builder == null)
            {
                return null;
            }

            return build(builder.Build(criterion.Parameters), builder);
        }

        /// <inheritdoc />
        public ICriterionController Build(Type criterionType)
        {
            // Selects by criterion type rather than parameters, and the builder supplies its own
            // default parameters.
            var builder = _criteriaBuilder.Builders.FirstOrDefault(bldr => bldr.IsTypeSupported(criterionType));

            if (builder == null)
            {
                return null;
            }

            return build(builder.Build(), builder);
        }

        /// <summary>
        /// Returns null when the criterion's runtime type has no view mapping, even though a
        /// builder produced it.
        /// </summary>
        private ICriterionController build(ICriterion criterion, ICriterionBuilder builder)
        {
            var view = getCriterionView(criterion.GetType());

            if (view == null)
            {
                return null;
            }
                        
            return new CriterionController(criterion, view, getCriterionParameterControllers(criterion, builder));
        }

        /// <summary>
        /// Rebuilding on license change is what adds or removes the line-intersection criterion
        /// from GetCriteria.
        /// </summary>
        private void licenseTypeService_LicenseTypeChanged(object sender, EventArgs e)
        {
            createAvailableCriteria();
        }

        /// <summary>
        /// Создает отражение критерия.
        /// </summary>
        private ICriterionView getCriterionView(Type criterionType)
        {
            // Maps five criterion types to a skin, a button caption and a tooltip; any other type
            // yields null.
            string skinID, buttonLocalization, descriptionLocalization;
            if (criterionType == typeof(LineIntersectionCriterion))
            {
                skinID = LINE_INTERSECTION_CRITERION_BUTTON_SKIN_ID;
                buttonLocalization = StringResources.CriterionView_LineIntersectionCriterion;
                descriptionLocalization = StringResources.CriterionView_LineIntersectionCriterion_ToolTipText;
            }
            else if (criterionType == typeof(MoveInZoneCriterion))
            {
                skinID = MOVE_IN_ZONE_CRITERION_BUTTON_SKIN_ID;
                buttonLocalization = StringResources.CriterionView_MoveInZoneCriterion;
                descriptionLocalization = StringResources.CriterionView_MoveInZoneCriterion_ToolTipText;
            }
            else if (criterionType == typeof(MoveBetweenTwoZonesCriterion))
            {
                skinID = TWO_ZONES_CRITERION_BUTTON_SKIN_ID;
                buttonLocalization = StringResources.CriterionView_MoveBetweenTwoZonesCriterion;
                descriptionLocalization = StringResources.CriterionView_MoveBetweenTwoZonesCriterion_ToolTipText;
            }
            else if (criterionType == typeof(LongStayInZoneCriterion))
            {
                skinID = MOVE_IN_ZONE_CRITERION_BUTTON_SKIN_ID;
                buttonLocalization = StringResources.CriterionView_LongStayInZoneCriterion;
                descriptionLocalization = StringResources.CriterionView_LongStayInZoneCriterion_ToolTipText;
            }
            else if (criterionType == typeof(ManyObjectsInZoneCriterion))
            {
                skinID = MOVE_IN_ZONE_CRITERION_BUTTON_SKIN_ID;
                buttonLocalization = StringResources.CriterionView_ManyObjectsInZoneCriterion;
                descriptionLocalization = StringResources.CriterionView_ManyObjectsInZoneCriterion_ToolTipText;
            }
            else
            {
                return null;
            }
			return _graphicControlsFactory.CreateCriterionView(skinID, buttonLocalization, descriptionLocalization);
        }

        /// <summary>
        /// Disabled parameters and those the factory returns null for get no controller, so the
        /// resulting list can be shorter than criterion.Parameters.
        /// </summary>
        private IList<IParameterController> getCriterionParameterControllers(ICriterion criterion, ICriterionBuilder builder)
        {
            var retval = new List<IParameterController>();

            foreach (var parameter in criterion.Parameters)
            {
                if (!parameter.Enabled)
                {
                    continue;
                }

                var controller = _factory.Create(criterion, parameter);

                if (controller == null)
                {
                    continue;
                }
				// The builder's per-type pair supplies header and tooltip title from Key, and
				// tooltip text from Value.
				string head = builder.Parameters[parameter.GetType()].Key;
                controller.View.HeaderText = head;
                controller.View.ToolTipInfo.Title = head;
                controller.View.ToolTipInfo.Text = builder.Parameters[parameter.GetType()].Value;
                retval.Add(controller);
            }

            return retval;
        }

        /// <summary>
        /// Creates a default instance for each of ten known parameter types; the caller then
        /// enables it and makes it visible.
        /// </summary>
        private IParameter getParameter(Type newParameterType)
        {
            if (newParameterType == typeof(ColorRangeParameter))
            {
                return new ColorRangeParameter();
            }

            if (newParameterType == typeof(DurationParameter))
            {
                return new DurationParameter();
            }

            if (newParameterType == typeof(EnterOrExitParameter))
            {
                return new EnterOrExitParameter();
            }

            if (newParameterType == typeof(MaxObjectCountParameter))
            {
                return new MaxObjectCountParameter();
            }

            if (newParameterType == typeof(MaxObjectSizeParameter))
            {
                return new MaxObjectSizeParameter();
            }

            if (newParameterType == typeof(MaxObjectVelocityParameter))
            {
                return new MaxObjectVelocityParameter();
            }

            if (newParameterType == typeof(MinObjectSizeParameter))
            {
                return new MinObjectSizeParameter();
            }

            if (newParameterType == typeof(MinObjectVelocityParameter))
            {
                return new MinObjectVelocityParameter();
            }

            if (newParameterType == typeof (DirectionParameter))
            {
                return new DirectionParameter();
            }

            if (newParameterType == typeof(ObjectTypeParameter))
            {
                return new ObjectTypeParameter();
            }
            return null;
        }

        /// <summary>
        /// Line intersection depends on the license. Move in zone and move between two zones are
        /// always listed. Long stay and many objects have views but are never offered here.
        /// </summary>
        private void createAvailableCriteria()
        {
            _criteriaToCreate = new Dictionary<Type, string>();
            
            if (_licenseTypeService.IsCrossOneLineAvailable)
            {
                _criteriaToCreate.Add(typeof(LineIntersectionCriterion), StringResources.CriterionView_LineIntersectionCriterion);
            }

            _criteriaToCreate.Add(typeof(MoveInZoneCriterion), StringResources.CriterionView_MoveInZoneCriterion);
            _criteriaToCreate.Add(typeof(MoveBetweenTwoZonesCriterion), StringResources.CriterionView_MoveBetweenTwoZonesCriterion);
        }
    }
}
