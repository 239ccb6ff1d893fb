/*
 * Turns a criterion's parameter list into two forms of search query: a structured QueryDescription
 * with additional filters, and a text query built from string templates. GetTextQuery fixes the
 * order of work: the subclass first builds its formatters in CreateFormatters, then supplies a
 * definitions section and a constraints section, and the constraints are placed into a template
 * that groups every vmda_object and ors the per-object result. The protected Set...Filter helpers
 * fill the QueryDescription from the same parameters. Both paths read the object-type parameter
 * through getObjectType, so a hidden object-type parameter is read as ObjectType.Unspecified in
 * both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.MomentQuest.Contract.Criterion;
using DRAREREX.System.MomentQuest.Contract.Criterion.QueryBuilders;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using Norvivio.Bl;
using Norvivio.Bl.Primitive;
using Norvivio.Bl.Vmda;
using Constraints = Norvivio.Bl.Vmda.Constraints;

namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic
{
	internal abstract class BaseBasicQueryBuilder : IMqQueryBuilder
	{
		/// <summary>
		/// Creates a new context-bound logger on every access rather than caching one.
		/// </summary>
		protected ILogger Log
		{
			get { return Framework.BaseUtils.Logging.Log.WithContext(this); }
		}
		protected readonly IQueryConditionFormatterFactory FormatterFactory;
		/// <summary>
		/// Backs the Parameters property, through which every parameter lookup in this class and
		/// its subclass reads the criterion.
		/// </summary>
		private readonly ICriterion _criterion;

		internal BaseBasicQueryBuilder(IQueryConditionFormatterFactory formatterFactory, ICriterion criterion)
		{
			FormatterFactory = formatterFactory;
			_criterion = criterion;
		}

		public abstract QueryDescription GetQueryDescription();

		protected abstract void CreateFormatters();
		protected abstract string GetQueryForDefinitionsSection();
		protected abstract string GetQueryForConstraintsSection();

		protected IParameter[] Parameters
		{
			get { return _criterion.Parameters; }
		}

		public string GetTextQuery()
		{
			var result = new StringBuilder();

			CreateFormatters();

			string queryForDefinitionsSection = GetQueryForDefinitionsSection();
			string queryForConstraintsSection = GetQueryForConstraintsSection();

			// An empty constraints section would leave or() with no argument, so a fixed default
			// expression is used instead.
			if (String.IsNullOrEmpty(queryForConstraintsSection))
			{
				queryForConstraintsSection = getDefaultQueryForConstraintsSection();
			}

			result.AppendFormat(queryForDefinitionsSection);
			result.AppendFormat(GetBaseQueryTemplate(), queryForConstraintsSection);

			return result.ToString();
		}

		/// <summary>
		/// The doubled braces are escapes for the format call in GetTextQuery, which fills {0} with
		/// the constraints. With object types selected, their |@-joined tests are combined with the
		/// constraints by &amp;@, e.g. or((obj.objectType == 1) &amp;@ (C)).
		/// </summary>
		protected virtual string GetBaseQueryTemplate()
		{
			IList<string> objectTypeValues = getObjectTypeValues();

			return objectTypeValues.Count == 0
					? @"set r = group[obj=vmda_object] {{ res = or({0}) }}; result = r.res;"
					: @"set r = group[obj=vmda_object] {{ res = or((" + getObjectType(objectTypeValues) + ") &@ ({0})) }}; result = r.res;";
		}

		/// <summary>
		/// Wraps object types the same way as the base template, but first selects objects whose
		/// obj.lifeTime exceeds global.dtSpec. Each selected object gets its own c value, and the
		/// group ors those values.
		/// </summary>
		protected string GetComplexQueryTemplate()
		{
			IList<string> objectTypeValues = getObjectTypeValues();
			return objectTypeValues.Count == 0
				? @"set x = select[obj=vmda_object] when(obj.lifeTime>global.dtSpec) {{ c = {0} }}; set r = group[x]{{ res = or(x.c) }}; result = r.res;"
				: @"set x = select[obj=vmda_object] when(obj.lifeTime>global.dtSpec) {{ c = (" + getObjectType(objectTypeValues) +
					") &@ ({0}) }}; set r = group[x]{{ res = or(x.c) }}; result = r.res;";
		}

		private string getDefaultQueryForConstraintsSection()
		{
			return "1@obj.left";
		}

		/// <summary>
		/// If only one of the two parameters is enabled, the other bound is still set, to 0 through
		/// getVelocity. If neither is enabled, the Velocity filter is left untouched.
		/// </summary>
		protected void SetObjectVelocityFilter(QueryDescription query)
		{
			MinObjectVelocityParameter minObjectVelocityParameter = GetParameterOfType<MinObjectVelocityParameter>(Parameters);
			MaxObjectVelocityParameter maxObjectVelocityParameter = GetParameterOfType<MaxObjectVelocityParameter>(Parameters);

			if (minObjectVelocityParameter.Enabled || maxObjectVelocityParameter.Enabled)
			{
				query.AdditionalFilters.Velocity = new DoubleValueRange
													{
														Min = getVelocity(minObjectVelocityParameter),
														Max = getVelocity(maxObjectVelocityParameter)
													};
			}
		}

		/// <summary>
		/// Color keeps only the first HSV range, while Colors receives every range including the
		/// first, so the first range appears in both.
		/// </summary>
		protected void SetColorFilter(QueryDescription query)
		{
			ColorRangeParameter colorRangeParameter = GetParameterOfType<ColorRangeParameter>(Parameters);

			if (!colorRangeParameter.Enabled || colorRangeParameter.HsvRanges.IsNullOrEmpty())
				return;

			query.AdditionalFilters.Color = new HsvColorRange
			{
				Hue = new HsvColorRange.Types.ValueRange
				{
					Min = colorRangeParameter.HsvRanges.First().HueRange.Begin,
					Max = colorRangeParameter.HsvRanges.First().HueRange.End
				},
				Saturation = new HsvColorRange.Types.ValueRange
				{
					Min = colorRangeParameter.HsvRanges.First().SaturationRange.Begin,
					Max = colorRangeParameter.HsvRanges.First().SaturationRange.End
				},
				Value = new HsvColorRange.Types.ValueRange
				{
					Min = colorRangeParameter.HsvRanges.First().BrightnessRange.Begin,
					Max = colorRangeParameter.HsvRanges.First().BrightnessRange.End
				},
			};
			foreach (var hsvRangeSet in colorRangeParameter.HsvRanges)
			{
				query.AdditionalFilters.Colors.Add(new HsvColorRange
														{
															Hue = new HsvColorRange.Types.ValueRange {Min = hsvRangeSet.HueRange.Begin, Max = hsvRangeSet.HueRange.End},
															Saturation = new HsvColorRange.Types.ValueRange
																			{Min = hsvRangeSet.SaturationRange.Begin, Max = hsvRangeSet.SaturationRange.End},
															Value = new HsvColorRange.Types.ValueRange
																		{Min = hsvRangeSet.BrightnessRange.Begin, Max = hsvRangeSet.BrightnessRange.End}
														});
			}
		}

		/// <summary>
		/// Minimum and maximum sizes are set independently, each from the width and height of its
		/// enabled parameter's rectangle.
		/// </summary>
		protected void SetObjectSizeFilter(QueryDescription query)
		{
			MaxObjectSizeParameter maxSizeParameter = GetParameterOfType<MaxObjectSizeParameter>(Parameters);
			if (maxSizeParameter.Enabled)
			{
				query.AdditionalFilters.MaxSize = new Norvivio.Bl.Primitive.Size
				                                  	{
				                                  		Width = maxSizeParameter.Rectangle.Width,
				                                  		Height = maxSizeParameter.Rectangle.Height
				                                  	};
			}

			MinObjectSizeParameter minSizeParameter = GetParameterOfType<MinObjectSizeParameter>(Parameters);
			if (minSizeParameter.Enabled)
			{
				query.AdditionalFilters.MinSize = new Norvivio.Bl.Primitive.Size
				                                  	{
				                                  		Width = minSizeParameter.Rectangle.Width,
				                                  		Height = minSizeParameter.Rectangle.Height
				                                  	};
			}
		}

		/// <summary>
		/// Each flag is tested with a full-mask comparison, so a multi-bit flag is added only when
		/// all of its bits are set in the parameter's value.
		/// </summary>
		protected void SetObjectTypeFilter(QueryDescription query)
		{
			var value = getObjectType();
			if ((value & ObjectType.SmallMovingObject) == ObjectType.SmallMovingObject)
			{
				query.AdditionalFilters.ObjectTypes.Add(ObjectType.SmallMovingObject);
			}
			if ((value & ObjectType.HumanOrCar) == ObjectType.HumanOrCar)
			{
				query.AdditionalFilters.ObjectTypes.Add(ObjectType.HumanOrCar);
			}
			if ((value & ObjectType.StationarySmallObject) == ObjectType.StationarySmallObject)
			{
				query.AdditionalFilters.ObjectTypes.Add(ObjectType.StationarySmallObject);
			}
			if ((value & ObjectType.Unknown) == ObjectType.Unknown)
			{
				query.AdditionalFilters.ObjectTypes.Add(ObjectType.Unknown);
			}
			// The archive search's object-type boxes (133) set the current contract's types.
			query.AdditionalFilters.ObjectTypes.Add(new[] { ObjectType.Human, ObjectType.Group, ObjectType.Vehicle }.Where(type => (value & type) == type));
		}

		protected string GetConditionForObjectInZone(string zoneName)
		{
			return GetConditionForObjectInZone(zoneName, string.Empty, string.Empty);
		}

		/// <summary>
		/// The tested point is the bottom centre of the object's box. Without a time condition the
		/// prefix is ignored and the result is fZone((obj.left + obj.right) / 2, obj.bottom). With
		/// timeCondition "0:1" and prefix "rel_freq" it becomes rel_freq(fZone((obj.left +
		/// obj.right) / 2, obj.bottom), 0:1).
		/// </summary>
		protected string GetConditionForObjectInZone(string zoneName, string timeCondition, string conditionPrefix)
		{
			string time = String.IsNullOrEmpty(timeCondition) ? String.Empty : ", " + timeCondition;
			string query = "{0}((obj.left + obj.right) / 2, obj.bottom)";

			if (!String.IsNullOrEmpty(time))
			{
				query = "{2}({0}((obj.left + obj.right) / 2, obj.bottom){1})";
			}

			return String.Format(query, zoneName, time, conditionPrefix);
		}

		/// <summary>
		/// Joins three terms with &amp;@: the negated fromZone test, or() of the fromZone test over
		/// -global.dt:0, and or() of the toZone test over 0:global.dt. The variable
		/// previousCondition holds the toZone test.
		/// </summary>
		protected string GetMoveBetweenZonesForLineIntersectionCondition(string fromZone, string toZone)
		{
			var result = new global::System.Collections.Generic.List<string>();

			string condition = GetConditionForObjectInZone(fromZone);
			string previousCondition = GetConditionForObjectInZone(toZone);
			result.Add("!" + condition);
			result.Add(String.Format("or({0}, -global.dt:0)", condition));
			result.Add(String.Format("or({0}, 0:global.dt)", previousCondition));

			return string.Join(" &@ ", result.ToArray());
		}

		/// <summary>
		/// Defines figure fSpeedZone as the max-velocity definition text minus the min-velocity
		/// definition text, both taken from the formatters. GetSpeedZoneConstraints is the term
		/// that evaluates it.
		/// </summary>
		protected string GetSpeedZoneDefinitions(
													IMqQueryConditionFormatter minObjectVelocityFormatter,
													IMqQueryConditionFormatter maxObjectVelocityFormatter)
		{
			string minVelocity = minObjectVelocityFormatter.GetConditionForDefinitionsSection();
			string maxVelocity = maxObjectVelocityFormatter.GetConditionForDefinitionsSection();

			string velocity = String.Format("({0} - {1})", maxVelocity, minVelocity);

			return String.Format("figure fSpeedZone={0};", velocity);
		}

		/// <summary>
		/// Applies fSpeedZone to obj.right[1]-obj.right and obj.top-obj.top[1]. It depends on
		/// GetSpeedZoneDefinitions having declared the figure in the definitions section.
		/// </summary>
		protected string GetSpeedZoneConstraints()
		{
			return "fSpeedZone(obj.right[1]-obj.right, obj.top-obj.top[1])";
		}

		/// <summary>
		/// Joins the type tests with |@; for example, two tests give "obj.objectType == 1 |@
		/// obj.objectType == 10".
		/// </summary>
		private string getObjectType(IList<string> objectTypeValues)
		{
			if (objectTypeValues.Count == 0)
			{
				return "obj.objectType == 0";
			}

			var builder = new StringBuilder();

			foreach (string value in objectTypeValues)
			{
				if (builder.Length > 0)
				{
					builder.Append(" |@ ");
				}

				builder.Append(value);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Returns the first parameter of type T, or default(T) when there is none. Callers here
		/// use the result without a check, so the criterion must carry every parameter type they
		/// ask for.
		/// </summary>
		protected T GetParameterOfType<T>(IEnumerable<IParameter> parameters) where T : IParameter
		{
			return getParametersOfType<T>(parameters).FirstOrDefault();
		}

		private IEnumerable<T> getParametersOfType<T>(IEnumerable<IParameter> parameters) where T : IParameter
		{
			return parameters.OfType<T>();
		}

		/// <summary>
		/// A parameter that is not visible yields Unspecified, whatever ObjectType it holds;
		/// Enabled is not checked here.
		/// </summary>
		private ObjectType getObjectType()
		{
			ObjectTypeParameter objectTypeParameter = GetParameterOfType<ObjectTypeParameter>(Parameters);
			if (!objectTypeParameter.IsVisible) return ObjectType.Unspecified;

			return objectTypeParameter.ObjectType;
		}

		/// <summary>
		/// Only SmallMovingObject, HumanOrCar and StationarySmallObject produce tests. If none of
		/// them is fully set, the list is empty and both templates apply no type restriction.
		/// </summary>
		private IList<string> getObjectTypeValues()
		{
			IList<string> result = new global::System.Collections.Generic.List<string>();

			ObjectType value = getObjectType();

			if ((value & ObjectType.SmallMovingObject) == ObjectType.SmallMovingObject)
			{
				result.Add(@"obj.objectType == 1");
			}

			if ((value & ObjectType.HumanOrCar) == ObjectType.HumanOrCar)
			{
				result.Add(@"obj.objectType == 2");
			}

			if ((value & ObjectType.StationarySmallObject) == ObjectType.StationarySmallObject)
			{
				result.Add(@"obj.objectType == 10");
			}

			return result;
		}

		/// <summary>
		/// Speed is the length of the line from BeginPoint to EndPoint, e.g. (0,0) to (3,4) gives
		/// 5. A disabled parameter gives 0.
		/// </summary>
		private double getVelocity(BaseObjectVelocityParameter velocityParameter)
		{
			if (!velocityParameter.Enabled)
			{
				return 0;
			}

			var line = new Line(velocityParameter.BeginPoint, velocityParameter.EndPoint);

			return line.Length;
		}
	}
}
