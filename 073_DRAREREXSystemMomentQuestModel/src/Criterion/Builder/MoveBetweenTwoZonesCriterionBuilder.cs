/*
 * Builds MoveBetweenTwoZonesCriterion instances. Instead of a polygon, this criterion uses a
 * related-zones parameter holding two squares. The first spans x 0.2–0.4 and the second x 0.6–0.8,
 * both over y 0.4–0.6. That makes each square 0.2 on a side, with a 0.2 gap between them, mirrored
 * about x = 0.5. Velocity limits join the size, colour and object-type parameters. Build with a
 * sequence picks each one by type through the base getters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Builder
{
   public class MoveBetweenTwoZonesCriterionBuilder : BaseCriterionBuilder
   {
      public override bool IsTypeSupported(Type criterionType)
      {
         // Exact type equality; subclasses are not matched.
         return criterionType == typeof(MoveBetweenTwoZonesCriterion);
      }
      public override ICriterion Build()
      {
         var vmdaSourceParameter = new VmdaSourceParameter();
         var channelParameter = new HeatmapParameter();
         // Both zones list their corners in the same winding, starting at the lower-x, lower-y
         // corner. Visibility and enabled state are set on the parameter as a whole, not per zone.
         var relatedZones = new RelatedZonesParameter
         {
            FirstZone = new List<PointF> { new PointF(0.2f, 0.4f), new PointF(0.4f, 0.4f), new PointF(0.4f, 0.6f), new PointF(0.2f, 0.6f) },
            SecondZone = new List<PointF> { new PointF(0.6f, 0.4f), new PointF(0.8f, 0.4f), new PointF(0.8f, 0.6f), new PointF(0.6f, 0.6f) }, IsVisible = true, Enabled = true
         };
         var minObjectSizeParameter = new MinObjectSizeParameter();
         var maxObjectSizeParameter = new MaxObjectSizeParameter();
         var minVelocityParameter = new MinObjectVelocityParameter();
         var maxVelocityParameter = new MaxObjectVelocityParameter();
         var colorRangeParameter = new ColorRangeParameter();
         var objectType = new ObjectTypeParameter();

         // Size limits come before velocity limits in the constructor, with colour range and
         // object type last.
         var criterion = new MoveBetweenTwoZonesCriterion(vmdaSourceParameter, channelParameter, relatedZones, minObjectSizeParameter, maxObjectSizeParameter, minVelocityParameter, maxVelocityParameter, colorRangeParameter, objectType);
         return criterion;
      }

      public override ICriterion Build(IEnumerable<IParameter> parameters)
      {
         // Arguments keep the same order as the default Build, drawn from the supplied parameters.
         return new MoveBetweenTwoZonesCriterion(GetVmdaSourceParameter(parameters), GetHeatmapParameter(parameters), GetRelatedZonesParameter(parameters), GetMinObjectSizeParameter(parameters), GetMaxObjectSizeParameter(parameters), GetMinObjectVelocityParameter(parameters), GetMaxObjectVelocityParameter(parameters), GetColorRangeParameter(parameters), GetObjectTypeParameter(parameters));
      }

      protected override IList<Type> GetAll()
      {
         // Nine types, one for each constructor argument, including the related-zones parameter in
         // place of a polygon.
         return new List<Type>(new[] {typeof(VmdaSourceParameter), typeof(HeatmapParameter), typeof(RelatedZonesParameter), typeof(MinObjectSizeParameter), typeof(MaxObjectSizeParameter),
            typeof(MinObjectVelocityParameter), typeof(MaxObjectVelocityParameter), typeof(ColorRangeParameter), typeof(ObjectTypeParameter)});
      }
   }
}
