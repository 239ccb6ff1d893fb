/*
 * Builds both query forms for motion inside a zone, optionally limited by entry or exit,
 * direction, speed, size, color and object type. GetQueryDescription reads the parameters directly
 * and fills MotionInArea and the additional filters through the base helpers. The text path relies
 * on GetTextQuery calling CreateFormatters first: the fields it sets are read by the definitions
 * and constraints sections and by the template choice, which would otherwise find them unset. The
 * constraints refer to the names fZone, fDir and fSpeedZone, which the definitions section
 * declares.
 */
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Direction;
using DRAREREX.System.MomentQuest.Contract.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using Norvivio.Bl;
using Norvivio.Bl.Primitive;
using Norvivio.Bl.Vmda;
using Constraints = Norvivio.Bl.Vmda.Constraints;

namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic
{
	internal class MoveInZoneQueryBuilder : BaseBasicQueryBuilder
	{
		private IMqQueryConditionFormatter _polygonFormatter;
		private IDirectionFormatter _directionFormatter;
		private IMqQueryConditionFormatter _minObjectVelocityFormatter;
		private IMqQueryConditionFormatter _maxObjectVelocityFormatter;
		private IMqQueryConditionFormatter _minObjectSizeFormatter;
		private IMqQueryConditionFormatter _maxObjectSizeFormatter;
		private IMqQueryConditionFormatter _colorRangeFormatter;
		private IMqQueryConditionFormatter _enterOrExitFormatter;

		public MoveInZoneQueryBuilder(IQueryConditionFormatterFactory formatterFactory, ICriterion criterion)
			: base(formatterFactory, criterion)
		{
		}

		/// <summary>
		/// The area is built from TransformedVertices. A disabled enter/exit parameter leaves
		/// EnterExit unset.
		/// </summary>
		public override QueryDescription GetQueryDescription()
		{
			var motionInArea = new MotionInArea();

			var queryDescription = new QueryDescription() {AdditionalFilters = new Constraints(), MotionInArea = motionInArea};

			var polygonParameter = GetParameterOfType<PolygonParameter>(Parameters);
			if (polygonParameter.Enabled)
			{
				motionInArea.Area = new Polyline();
				motionInArea.Area.Points.Add(polygonParameter.TransformedVertices.Select(v => new Norvivio.Bl.Primitive.Point(v)));
			}

			var enterOrExitParameter = GetParameterOfType<EnterOrExitParameter>(Parameters);

			if (enterOrExitParameter.Enabled)
			{
				motionInArea.EnterExit = enterOrExitParameter.IsEnter ? EnterExit.Enter : EnterExit.Exit;
			}

			var directionParameter = GetParameterOfType<DirectionParameter>(Parameters);

			if (directionParameter.Enabled)
			{
				// Advanced direction selects Precise mode and otherwise Fast. The chosen sectors
				// are converted to an Orientation whose flags setDirections expands.
				queryDescription.AdditionalFilters.DirectionMode = directionParameter.Advanced ? DirectionMode.Precise : DirectionMode.Fast;

				Orientation z = DirectionConverter.ConvertAnglesToOrientation(directionParameter.Sectors);

				setDirections(z, queryDescription);
			}

			SetObjectVelocityFilter(queryDescription);
			SetColorFilter(queryDescription);
			SetObjectSizeFilter(queryDescription);
			SetObjectTypeFilter(queryDescription);

			return queryDescription;
		}

		/// <summary>
		/// When enter/exit is active, the per-object select template replaces the grouped one.
		/// </summary>
		protected override string GetBaseQueryTemplate()
		{
			return _enterOrExitFormatter.IsActivated ? GetComplexQueryTemplate() : base.GetBaseQueryTemplate();
		}

		/// <summary>
		/// Parts are joined with single spaces in a fixed order: zone, fDir, enter/exit, color
		/// constant, speed zone.
		/// </summary>
		protected override string GetQueryForDefinitionsSection()
		{
			var result = new global::System.Collections.Generic.List<string>();

			if (_polygonFormatter.IsActivated)
			{
				string polygon = _polygonFormatter.GetConditionText();
				result.Add(String.Format("figure fZone={0};", polygon));
			}

			string minVelocity = _minObjectVelocityFormatter.GetConditionForDefinitionsSection();
			string maxVelocity = _maxObjectVelocityFormatter.GetConditionForDefinitionsSection();

			// fDir is always defined, even when neither direction nor velocity is active. It is
			// max minus min velocity text, multiplied by the direction text when direction is
			// active. For example, direction D with min A and max B gives figure fDir=( (D) * (B -
			// A) );.
			string speed;
			if (_directionFormatter.IsActivated)
			{
				string directionCondition = _directionFormatter.GetConditionText();
				speed = String.Format("( ({0}) * ({1} - {2}) )", directionCondition, maxVelocity, minVelocity);
			}
			else
			{
				speed = String.Format("({0} - {1})", maxVelocity, minVelocity);
			}

			result.Add(String.Format("figure fDir={0};", speed));

			if (_enterOrExitFormatter.IsActivated)
			{
				// The enter/exit formatter may return empty definitions text, which is not added.
				string enterOrExit = _enterOrExitFormatter.GetConditionForDefinitionsSection();
				if (!String.IsNullOrEmpty(enterOrExit))
				{
					result.Add(enterOrExit);
				}
			}

			if (_colorRangeFormatter.IsActivated)
			{
				result.Add(String.Format("const color_dt = 1;"));
			}

			// Speed limits add fSpeedZone alongside fDir; the constraints section adds its term
			// under the same condition.
			if (_minObjectVelocityFormatter.IsActivated || _maxObjectVelocityFormatter.IsActivated)
			{
				result.Add(GetSpeedZoneDefinitions(_minObjectVelocityFormatter, _maxObjectVelocityFormatter));
			}

			return string.Join(" ", result.ToArray());
		}

		protected override void CreateFormatters()
		{
			_polygonFormatter = FormatterFactory.CreatePolygonFormatter(GetParameterOfType<PolygonParameter>(Parameters));
			_directionFormatter = FormatterFactory.CreateDirectionFormatter(GetParameterOfType<DirectionParameter>(Parameters));
			_minObjectVelocityFormatter = FormatterFactory.CreateMinObjectVelocityFormatter(GetParameterOfType<MinObjectVelocityParameter>(Parameters));
			_maxObjectVelocityFormatter = FormatterFactory.CreateMaxObjectVelocityFormatter(GetParameterOfType<MaxObjectVelocityParameter>(Parameters));
			_minObjectSizeFormatter = FormatterFactory.CreateMinObjectSizeFormatter(GetParameterOfType<MinObjectSizeParameter>(Parameters));
			_maxObjectSizeFormatter = FormatterFactory.CreateMaxObjectSizeFormatter(GetParameterOfType<MaxObjectSizeParameter>(Parameters));
			_colorRangeFormatter = FormatterFactory.CreateColorRangeFormatter(GetParameterOfType<ColorRangeParameter>(Parameters));
			_enterOrExitFormatter = FormatterFactory.CreateEnterOrExitFormatter(GetParameterOfType<EnterOrExitParameter>(Parameters));
		}

		/// <summary>
		/// Terms are joined with &amp;@. If none apply, the result is empty and the base class
		/// substitutes its default.
		/// </summary>
		protected override string GetQueryForConstraintsSection()
		{
			var result = new global::System.Collections.Generic.List<string>();

			// The plain zone test is left out when enter/exit is active; the enter/exit
			// formatter's own condition is appended last instead.
			if (!_enterOrExitFormatter.IsActivated && _polygonFormatter.IsActivated)
			{
				result.Add(GetConditionForObjectInZone("fZone"));
			}

			// Velocity limits alone also add the fDir term, because fDir carries the speed
			// difference. Advanced mode evaluates fDir on the box-centre displacement and requires
			// rel_freq over 0:0.5 to exceed 0.7. Otherwise it uses the right-edge and top-edge
			// differences.
			if (_directionFormatter.IsActivated || _minObjectVelocityFormatter.IsActivated || _maxObjectVelocityFormatter.IsActivated)
			{
				result.Add(_directionFormatter.Advanced
							? "rel_freq(fDir((obj.left[1] + obj.right[1]) / 2 - (obj.left + obj.right) / 2, (obj.top + obj.bottom) / 2 - (obj.top[1] + obj.bottom[1]) / 2), 0:0.5) > 0.7"
							: "fDir(obj.right[1]-obj.right, obj.top-obj.top[1])");
			}

			if (_minObjectVelocityFormatter.IsActivated || _maxObjectVelocityFormatter.IsActivated)
				result.Add(GetSpeedZoneConstraints());

			if (_minObjectSizeFormatter.IsActivated)
			{
				result.Add(_minObjectSizeFormatter.GetConditionText());
			}

			if (_maxObjectSizeFormatter.IsActivated)
			{
				result.Add(_maxObjectSizeFormatter.GetConditionText());
			}

			if (_colorRangeFormatter.IsActivated)
			{
				result.Add(_colorRangeFormatter.GetConditionText());
			}

			if (_enterOrExitFormatter.IsActivated)
			{
				result.Add(_enterOrExitFormatter.GetConditionText());
			}

			return string.Join(" &@ ", result.ToArray());
		}

		/// <summary>
		/// Each compass flag maps to a screen direction, for example West to Left and North to Up.
		/// Diagonal flags are tested with full masks, so each is added only when all of its bits
		/// are set.
		/// </summary>
		private void setDirections(Orientation orientation, QueryDescription query)
		{
			if ((orientation & Orientation.West) == Orientation.West)
			{
				query.AdditionalFilters.Directions.Add(Direction.Left);
			}
			if ((orientation & Orientation.East) == Orientation.East)
			{
				query.AdditionalFilters.Directions.Add(Direction.Right);
			}
			if ((orientation & Orientation.North) == Orientation.North)
			{
				query.AdditionalFilters.Directions.Add(Direction.Up);
			}
			if ((orientation & Orientation.South) == Orientation.South)
			{
				query.AdditionalFilters.Directions.Add(Direction.Down);
			}
			if ((orientation & Orientation.NorthWest) == Orientation.NorthWest)
			{
				query.AdditionalFilters.Directions.Add(Direction.LeftUp);
			}
			if ((orientation & Orientation.SouthEast) == Orientation.SouthEast)
			{
				query.AdditionalFilters.Directions.Add(Direction.RightDown);
			}
			if ((orientation & Orientation.SouthWest) == Orientation.SouthWest)
			{
				query.AdditionalFilters.Directions.Add(Direction.LeftDown);
			}
			if ((orientation & Orientation.NorthEast) == Orientation.NorthEast)
			{
				query.AdditionalFilters.Directions.Add(Direction.RightUp);
			}
		}
	}
}
