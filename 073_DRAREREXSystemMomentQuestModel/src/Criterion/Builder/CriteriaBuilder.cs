/*
 * Holds a fixed, ordered set of criterion builders and routes each request for a criterion type to
 * the first builder that supports it, falling back to direct instantiation. Face criteria are
 * created directly, without any builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Builder
{
    public class CriteriaBuilder : ICriteriaBuilder
    {
        private readonly IList<ICriterionBuilder> _builders;

        public CriteriaBuilder()
        {
            // Order matters, because Build<TCriterion>() takes the first builder whose
            // IsTypeSupported accepts the type.
            _builders = new List<ICriterionBuilder>
                {
                    new TimeCriterionBuilder(),
                    new MoveInZoneCriterionBuilder(),
                    new LongStayInZoneCriterionBuilder(),
                    new ManyObjectsInZoneCriterionBuilder(),
                    new MoveBetweenTwoZonesCriterionBuilder(),
                    new LineIntersectionCriterionBuilder()
                };
        }

        public IEnumerable<ICriterionBuilder> Builders => _builders;

        public ICriterion BuildDefault()
        {
            return null;
        }

        public ICriterion BuildFace(DateTime time, string rect)
        {
            return new FaceCriterion(time, rect);
        }

        public ICriterion BuildFace(FaceId faceImage, int similarity)
        {
            return new FaceCriterion(faceImage, similarity);
        }

        public ICriterion BuildFace(string faceImage, int similarity)
        {
            return new FaceCriterion(faceImage, similarity);
        }

        public TCriterion Build<TCriterion>() where TCriterion : SerializableCriterion
        {
            var builder = _builders.FirstOrDefault(b => b.IsTypeSupported(typeof(TCriterion)));
            // With no matching builder, Activator.CreateInstance needs a public parameterless
            // constructor on TCriterion or it throws MissingMethodException. With a match, the as
            // cast yields null if that builder's Build() returns a different criterion type.
            return (builder == null) ? Activator.CreateInstance<TCriterion>() : (builder.Build() as TCriterion);
        }
    }
}
